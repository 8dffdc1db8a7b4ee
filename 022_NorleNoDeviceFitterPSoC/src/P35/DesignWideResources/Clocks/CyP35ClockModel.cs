/*
 * Holds the clock tree of one device as clock infos in the inherited m_clocks dictionary, keyed by
 * id and split by scope into system, design-wide, source-only and local clocks. Device setup,
 * stored-data reloads and design reloads each refill that dictionary and then call SolveClocks,
 * which resets every solution, orders clocks so sources come before their users, settles analog or
 * digital domains, solves each enabled error-free clock and runs design rule checks. Every
 * Configure method builds a fresh clock info and hands it to ReplaceClockInModel, which swaps it
 * in, re-solves, drops unused source-only clocks and writes the model back to stored data.
 * UpdateErrors turns per-clock errors and warnings, the single model-wide DRC error and the solver
 * comparison report into notices.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.IO;


using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;

using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Systems;


using NorleNo.CyAutomation;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
	/// <summary>
	/// Binds the generic clock model to CyP35ClockInfo. The inherited m_clocks, keyed by clock id,
	/// is the one store that every lookup, solve and publish in this class reads and changes.
	/// </summary>
	public class CyP35ClockModel : CyPkClockModel<CyP35ClockInfo>
	{
		#region Constants
		/// <summary>
		/// Lock wait times in microseconds, going by the suffix. In this file only
		/// XTAL_LOCK_WAIT_US is read, when GetUninitializedSystemClocks builds the crystal clock.
		/// </summary>
		internal const int PLL_LOCK_WAIT_US = 250;
        internal const int XTAL_LOCK_WAIT_US = 130000;
        internal const int XTAL32_LOCK_WAIT_US = 1000000;
		#endregion

        #region Constants - Code to choose the clock inference
        /// <summary>
        /// Reported through NumClockSolvers. ActiveClockSolver always returns CLOCK_SOLVER_DEFAULT,
        /// whatever is assigned to it.
        /// </summary>
        private const uint CLOCK_SOLVER_COUNT = 1;

        /// <summary>
        /// These values are also what m_clockSolverVersion holds and what is written as a decimal
        /// string under the "ClockSolver" key of the stored data.
        /// </summary>
        private const int CLOCK_SOLVER_V1 = 0;
        private const int CLOCK_SOLVER_V2 = 1;
        private const int CLOCK_SOLVER_DEFAULT = CLOCK_SOLVER_V2;
        #endregion

        #region Constants - Terminal name of a clock component
        /// <summary>
        /// Terminal names looked up on the flattened clock instance in
        /// SolveLocalClkPrefferedDomain. When the digital-domain output is enabled, the net on
        /// ClkTermName is seeded as analog-only and the net on DigitalDomainOutputClkTermName as
        /// digital-only.
        /// </summary>
        private const String ClkTermName = "clock_out";
        private const String DigitalDomainOutputClkTermName = "dig_domain_out";

        /// <summary>
        /// GetContentDomain returns this for a clock-type terminal when the component is not a
        /// recognised system component, or when its set has no table below.
        /// </summary>
        private const ContentDomain DEFAULT_CONTENT_DOMAIN = ContentDomain.EITHER_FAVOR_DIGITAL;
        #endregion

        #region Constants - GUID for system clocks
        /// <summary>
        /// Keys of the system clocks in m_clocks. The typed accessor properties cast whatever is
        /// stored under these ids, so they need the system clocks from GetUninitializedSystemClocks
        /// to be loaded already. BUS_ID also serves as DividerSourceClockId.
        /// </summary>
        private const String IMO_ID = "CEF43CFB-0213-49b9-B980-2FFAB81C5B47";
		private const String PLL_ID = "39D5E4C2-EBFC-44ab-AE3D-19F9BBFD674D";
		private const String ILO_ID = "315365C3-2E3E-4f04-84A2-BB564A173261";
		private const String XTAL_ID = "46B167E3-1786-4598-8688-AACCF18668D4";
		private const String DIG_SIG_ID = "1F7CF08C-1B36-4851-9441-035049A4211B";
		private const String XTAL_32KHZ_ID = "EC9D9168-D68F-4573-AC21-F93D3BF005CD";
		private const String MASTER_CLOCK_ID = "61737EF6-3B74-48f9-8B91-F7473A442AE7";
		private const String BUS_ID = "75C2148C-3656-4d8a-846D-0CAE99AB6FF7";
		private const String USB_ID = "96816ED8-BCFA-4aad-B6AF-0E41C02E8C31";

        #endregion
        #region Members


        /// <summary>
        /// Maps a local clock instance's hierarchical name to the guid path it was loaded under.
        /// FinishLoadInstAsLocal fills it and FlushLocalClocks empties it.
        /// </summary>
        private CyDictionary<String, String> m_localNameIdMap;
		/// <summary>
		/// Zero means no device was available. MaxCPUSeed turns zero into CyFrequency.UndefinedFreq
		/// rather than a 0 MHz frequency.
		/// </summary>
		private double m_deviceMaxCPUSpeedInMhz;
		private bool m_usbSupported;
		private bool m_usbUsedInDesign;
		/// <summary>
		/// The single model-wide DRC result. CheckDRCs resets it to Ok on each run, and
		/// SetDWClockError sets it together with m_errorLocs, which UpdateErrors attaches to the
		/// notice.
		/// </summary>
		private CyErr m_error;

        /// <summary>
        /// Actual clock placements read back from the fitter archive. FitterDataChanged replaces
        /// it, and GetActualClockPlacement falls back to Auto for ids missing from it.
        /// </summary>
        private CyDictionary<String, CyClockPlacement> m_fitterResults = new CyDictionary<string, CyClockPlacement>();
        /// <summary>
        /// Persisted under "ClockSolver" and restored by LoadInfoFromDWR. It does not choose the
        /// solving path, since SolveClocks always runs the v2 solver.
        /// </summary>
        private int m_clockSolverVersion = CLOCK_SOLVER_V2;
        private List<CyDocLoc> m_errorLocs = new List<CyDocLoc>();
        /// <summary>
        /// One report line per clock whose v2 period differs from the v1 period. It is cleared at
        /// the start of every SolveClocks_v2, filled by AddSolverChangedInfo and read by
        /// UpdateErrors.
        /// </summary>
        private Dictionary<CyP35ClockInfo, string> m_solverChangedInfos = new Dictionary<CyP35ClockInfo, string>();
		#endregion
        #region Constructors
        /// <summary>
        /// Reads the maximum CPU speed and USB support from the selected device. The casts require
        /// dwrMgr to also implement ICySelectedDeviceQuery, otherwise an InvalidCastException is
        /// thrown.
        /// </summary>
        public CyP35ClockModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
			: base(dwrMgr,framework)
		{
			m_localNameIdMap = new CyDictionary<String, String>();

			UpdateMaxCPUSpeed(((ICySelectedDeviceQuery)dwrMgr).SelectedDevice);
			UpdateContainsUSBClk(((ICySelectedDeviceQuery)dwrMgr).SelectedDevice);		
		}

		/// <summary>
		/// Copies the device flags and the solver version, then clones each clock through
		/// CloneForEditor. When copyLocalsAndDesignWideToo is false, local and design-wide clocks
		/// are skipped, leaving only the system, source-only and unassigned ones. In both cases the
		/// local name map starts empty, and fitter results, the DRC error and solver reports keep
		/// their fresh field initialisers.
		/// </summary>
		public CyP35ClockModel(CyP35ClockModel src, bool copyLocalsAndDesignWideToo)
			: base(src)
		{
			m_localNameIdMap = new CyDictionary<String, String>();
			m_usbSupported = src.m_usbSupported;		
			m_usbUsedInDesign = src.m_usbUsedInDesign;
			m_deviceMaxCPUSpeedInMhz = src.m_deviceMaxCPUSpeedInMhz;

            m_clockSolverVersion = src.m_clockSolverVersion;

			// Clone the clocks
			foreach (CyP35ClockInfo srcInfo in src.Clocks)
			{
				if (!copyLocalsAndDesignWideToo && (srcInfo.Scope == CyClockScope.DESIGN_WIDE_CLOCK
					|| srcInfo.Scope == CyClockScope.LOCAL_CLOCK))
					continue;

				CyP35ClockInfo newInfo = (CyP35ClockInfo)srcInfo.CloneForEditor();
				this.pvt_AddClock(newInfo);
			}
		}

        /// <summary>
        /// The clone is always constructed as a plain CyP35ClockModel, so asking for a more derived
        /// T makes the as-cast return null.
        /// </summary>
        public T CloneForEditor<T>() where T : CyP35ClockModel
		{
            CyP35ClockModel model = CloneForEditorInternal();
            return model as T;
		}

        public override CyClockModel<CyP35ClockInfo> CloneForEditor()
        {
            return CloneForEditorInternal();
        }

        /// <summary>
        /// Full clone that also keeps local and design-wide clocks. SolveClocks_v2 uses it so the
        /// v1 comparison has every clock id to match against.
        /// </summary>
        private CyP35ClockModel Clone()
        {
            CyP35ClockModel model = CloneInternal();
            return model;
        }
        #endregion
        #region Abstract Members

        /// <summary>
        /// Divided clocks take the bus clock as their divider source.
        /// </summary>
        public override string DividerSourceClockId
        {
            get
            {
                return BUS_ID;
            }
        }

	    /// <summary>
	    /// Fixed id of the boost clock. GetUninitializedDesignWideClocks skips it so that only
	    /// GetUninitializedBoostClock creates it, and ConfigureDesignWideAutoClock builds a
	    /// CyClockInfoScBoostClk for it.
	    /// </summary>
	    protected override string BoostClockId
	    {
	        get { return 	"EA5BD050-803A-11E1-BE1A-86B94724019B"; }
	    }

	    /// <summary>
	    /// Single solver, matching CLOCK_SOLVER_COUNT.
	    /// </summary>
	    public override uint NumClockSolvers
        {
            get { return CLOCK_SOLVER_COUNT; }
        }

        public override int ActiveClockSolver
        {
            get
            {
                return CLOCK_SOLVER_DEFAULT;
            }
            set
            {
                // just ignore this setting, since the default is the only one
                // we will support.
            }
        }

        /// <summary>
        /// Only CyClockInfoNamedSource clocks can be direct connections. Every other kind answers
        /// false because the as-cast yields null.
        /// </summary>
        public override bool GetClockIsDirectConnect(string clkID)
        {
            CyClockInfoNamedSource namedSource = m_clocks[clkID] as CyClockInfoNamedSource;
            return (namedSource != null) && namedSource.DirectConnect;
        }

        /// <summary>
        /// Reads the clock's current Domain for the given id.
        /// </summary>
        public override CyClockDomains GetClockDomain(String clkID)
        {
            return m_clocks[clkID].Domain;
        }

        /// <summary>
        /// Answers an empty string both for unknown ids and for clocks without an error, so callers
        /// cannot tell the two apart.
        /// </summary>
        public override string GetErrorMsg(String id)
        {
            CyP35ClockInfo clkInfo;
            if (!m_clocks.TryGetValue(id, out clkInfo) || !clkInfo.Error.IsNotOk)
            {
                return string.Empty;
            }

            return clkInfo.Error.Message;
        }

        /// <summary>
        /// Same pattern as GetErrorMsg: an unknown id and an empty warning both give String.Empty.
        /// </summary>
        public override string GetWarningMsg(string clkID)
        {
            CyP35ClockInfo clkInfo;
            if (!m_clocks.TryGetValue(clkID, out clkInfo) || string.IsNullOrEmpty(clkInfo.Warning))
            {
                return String.Empty;
            }

            return clkInfo.Warning;
        }

        /// <summary>
        /// A pad counts as reserved only while the matching crystal clock is enabled. The MHz
        /// crystal is tested before the kHz one. clkName receives the display name of the reserving
        /// clock, or String.Empty when the result is false.
        /// </summary>
        public override bool ReservedForClockUse(CyPad pad, out String clkName)
        {
            bool xtalEnabled = GetClockEnabled(XTAL_ID);
            if (xtalEnabled && pad.IsMhzXtal)
            {
                clkName = GetClockDisplayName(XTAL_ID);
                return true;
            }
            bool xtal32Enabled = GetClockEnabled(XTAL_32KHZ_ID);
            if (xtal32Enabled && pad.IsKhzXtal)
            {
                clkName = GetClockDisplayName(XTAL_32KHZ_ID);
                return true;
            }
            clkName = String.Empty;
            return false;
        }

        /// <summary>
        /// A direct-connect clock has no divider of its own, so it takes the answer from its
        /// source, recursing along a chain of direct clocks until it reaches a clock that is not
        /// direct and stores its own flag.
        /// </summary>
        public override bool GetClockSyncWithMasterClk(string clkID)
        {
            bool isDirectConnect = GetClockIsDirectConnect(clkID);
            if (isDirectConnect)
            {
                String srcClkID = GetSourceClockId(clkID);
                bool isSynched = GetClockSyncWithMasterClk(srcClkID);
                return isSynched;
            }
            else
            {
                return m_clocks[clkID].SyncWithMasterClk;
            }
        }

        /// <summary>
        /// Delegates to the boost clock's reserved-name list, so user clocks cannot take names
        /// reserved for it.
        /// </summary>
        public override bool IsPreservedClockName(string clkname)
        {
            return CyClockInfoScBoostClk.IsReservedName(clkname);
        }

        /// <summary>
        /// Local and system clocks are refused with an error and nothing changes. Any other id,
        /// including one not present, is removed. The clocks are then re-solved before publishing,
        /// and the design-wide entry is dropped from stored data so the written data matches the
        /// new solution.
        /// </summary>
        public override CyErr RemoveClock(string clkID)
		{
			CyP35ClockInfo clock;

			if (m_clocks.TryGetValue(clkID, out clock))
			{
				// you can't delete a system clock, disable it instead.
				if (clock.Scope == CyClockScope.LOCAL_CLOCK)
				{
					return new CyErr("Local clocks must be removed via the schematic editor.");
				}
				else if (clock.Scope == CyClockScope.SYSTEM_CLOCK)
				{
					return new CyErr("System clocks can not be removed, only disabled.");
				}
			}
			
			pvt_RemoveClock(clkID);
			SolveClocks();
			RemoveDesignWideClkAndPublishClockInfo(clkID);
			return CyErr.Ok;
		}

        /// <summary>
        /// Returns the placement the user asked for. GetActualClockPlacement returns what the
        /// fitter produced.
        /// </summary>
        public override CyClockPlacement GetDesiredClockPlacement(string clkID)
        {
            return m_clocks[clkID].Placement;
        }

		#endregion

		#region Eventually abstract

		/// <summary>
		/// A null device leaves the speed at zero, which MaxCPUSeed reports as undefined.
		/// </summary>
		private void UpdateMaxCPUSpeed(ICyDcDevice device)
		{
			if (device != null)
			{
				CyDcResource rsrc = device.GetResource(CyDevCatRsc.ProductMaxSpeedMHz);
				m_deviceMaxCPUSpeedInMhz = rsrc.DoubleValue;
			}
			else
			{
				m_deviceMaxCPUSpeedInMhz = 0;
			}
		}		
					
		/// <summary>
		/// HasResource is checked first so GetResource is called only when the resource exists. A
		/// device that reports CyUsbSpeed.None counts as unsupported, which also keeps the USB
		/// clock out of GetUninitializedSystemClocks.
		/// </summary>
		private void UpdateContainsUSBClk(ICyDcDevice device)
		{
			if (device != null)
			{
				USBSupported = device.HasResource(CyDevCatRsc.UsbSpeed)
					&& device.GetResource(CyDevCatRsc.UsbSpeed).EnumValue<CyUsbSpeed>() != CyUsbSpeed.None;
			}
			else
			{
				USBSupported = false;
			}
		}

		/// <summary>
		/// Model-wide DRC error. It is null until the first CheckDRCs, which is why UpdateErrors
		/// checks it for null.
		/// </summary>
		public CyErr Error
		{
			get { return m_error; }
		}

	    /// <summary>
	    /// Copies the locations into a new list, so later changes to the caller's sequence do not
	    /// alter the stored error.
	    /// </summary>
	    protected void SetDWClockError(CyErr err, IEnumerable<CyDocLoc> docLocs)
	    {
            m_error = err;
            m_errorLocs = new List<CyDocLoc>(docLocs);
	    }

        protected void SetDWClockError(CyErr err, CyDocLoc docLoc)
        {
            SetDWClockError(err, new []{docLoc});
        }

        /// <summary>
        /// The error points at this resource's editor only when a manager exists and its owning
        /// project is a LanlaToProjectPSoCExe. Otherwise an empty CyDocLoc is used.
        /// </summary>
        protected void SetDWClockError(CyErr err)
        {
            CyDocLoc docLoc = DWRMgr != null && DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>() != null ?
                              DWRMgr.CreateDocLoc(ResourceLocalizedName, string.Empty, string.Empty) :
                              new CyDocLoc();
            
            SetDWClockError(err, docLoc);
        }

		/// <summary>
		/// Decides whether GetUninitializedBoostClock adds a boost clock. It answers false without
		/// a manager or without a system resource model.
		/// </summary>
		private bool NeedVddaBoostClk()
		{
			if (DWRMgr == null) 
			{
				return false;
			}

			CyPkSystemModel sysResModel = DWRMgr.GetResourceModel<CyPkSystemModel>(CyResourceType.System);
			return sysResModel != null && sysResModel.VddaBoostClkIsOn;
		}

		/// <summary>
		/// Predicate for GetAllInstancesOfComp, used to set USBUsedInDesign.
		/// </summary>
		private static bool IsUSB(CyInst inst)
		{
			return CySystemComponents.IsValidSystemComponent(inst.ComponentName, CySystemComponents.Set.SE_USBFS);
		}

		/// <summary>
		/// Predicate for UpdateKnownInstances. It keeps instances whose component is a clock.
		/// </summary>
		private bool IsClock(CyInst inst)
		{
			return CyClockModel.IsClock(inst.ComponentName);
		}

        /// <summary>
        /// Turns the v1 period back into a frequency for the message. Dictionary.Add throws on a
        /// second report for the same clock, which SolveClocks_v2 avoids by clearing the reports
        /// first and visiting each clock once.
        /// </summary>
        public void AddSolverChangedInfo(CyP35ClockInfo clk, double oldPeriod, string oldSrcDisplayName, uint oldDivider)
        {
            CyFrequency oldFreq = CyFrequency.PeriodToFreq(oldPeriod);
            string report = String.Format("{0} used to be sourced by {1} with a divider of {2} resulting in a frequency of {3}.",
                                        clk.DisplayName, oldSrcDisplayName, oldDivider, oldFreq.ToString());
            m_solverChangedInfos.Add(clk, report);
        }

        #endregion

        /// <summary>
        /// Always takes the v2 path, whatever m_clockSolverVersion or ActiveClockSolver hold.
        /// </summary>
        public override void SolveClocks()
        {
            SolveClocks_v2();
        }

        private void SolveClocks_v2()
        {
            // Reports from the previous solve are discarded, so only clocks that differ now are
            // reported.
            m_solverChangedInfos.Clear();

            // Solutions are reset before scheduling, because pvt_ComputeSchedule then sets
            // reference and cycle errors that must survive into the solve loop.
            foreach (CyP35ClockInfo clock in Clocks)
			{
				clock.ResetSolution();
			}
            
            // The schedule puts each source before the clocks it feeds, so Solve_v2 can read the
            // source's finished solution.
            List<CyP35ClockInfo> clks = pvt_ComputeSchedule(Clocks);
			// Domains are settled before frequencies are solved, and every clock's solved domain
			// starts from its preferred one.
			SolveClkDomains();

			foreach (CyP35ClockInfo clk in clks)
			{
				// Disabled or already failed clocks are not solved. The DRC loop below still
				// visits disabled clocks that have no error.
				if (clk.Enabled && clk.Error.IsOk)
				{
                    clk.Solve_v2(this, clks);
				}
			}

			CyElabInfo info = GetElabInfo();
			foreach (CyP35ClockInfo clk in clks)
			{
				if (clk.Error.IsOk)
                {
                    clk.CheckDRCs(this, info);
                }
			}
			// Model-wide checks run after the per-clock checks and reset m_error first.
			CheckDRCs(info);
			
			LogClocks();

			// When the v2 solver asks for a backward-compatibility check, a full clone is solved
			// with v1 and its periods are compared clock by clock. The using block disposes the
			// clone afterwards.
			if (CyAutoClockSolver_v2.BwcCheckNeeded(this))
			{
				using (CyP35ClockModel prevModel = this.Clone())
				{
					prevModel.SolveClocks_v1();
					
					foreach (CyP35ClockInfo clk in clks)
				    {
				        // Only clones that v1 solved cleanly are compared. A period difference
				        // reported by CompareDoubles records v1's period, source name and divider.
				        // For example, 12 MHz under v1 and 24 MHz under v2 yields one report for
				        // that clock.
				        CyP35ClockInfo prevClk = prevModel.pvt_GetClockById(clk.Id);
				        if (prevClk != null
                            && prevClk.Enabled
                            && prevClk.Error.IsOk 
                            && CyBasic.CompareDoubles(clk.ActualPeriod, prevClk.ActualPeriod) != 0)
				        {
                            AddSolverChangedInfo(clk, prevClk.ActualPeriod, prevClk.SrcClkName, prevClk.Divider);
                        }
				    }
				}
			}
        }

        // Convert clocks to a Graph
        // Perform Topological Sort on Graph
        // Return Topologically Sorted Graph as a List
        private static List<CyP35ClockInfo> pvt_ComputeSchedule(IEnumerable<CyP35ClockInfo> clocks)
        {
            // Builds a graph with one node per clock and an edge from each source to its user,
            // then topologically sorts it. topLevelClocks starts with every clock and loses each
            // one that some clock uses as a source, so it ends up holding only clocks that feed
            // nothing. The result lists system and source-only clocks first in topological order,
            // then the remaining clocks that have a source or feed another clock, and last the
            // unsourced clocks that feed nothing, sorted, with design-wide ones ahead of the rest.
            Dictionary<string, int> idToIndexMap = new Dictionary<string, int>();
            Dictionary<string, CyP35ClockInfo> topLevelClocks = new Dictionary<string, CyP35ClockInfo>();

            List<CyP35ClockInfo> retVal = new List<CyP35ClockInfo>();

            CyGraph<CyP35ClockInfo, String> graph = new CyGraph<CyP35ClockInfo, string>(true);

            foreach (CyP35ClockInfo clk in clocks)
            {
                CyGraphNode<CyP35ClockInfo, String> graphNode = graph.AddNode(clk);
                // Clock ids are unique here because the clocks come from m_clocks, which
                // pvt_AddClock keys by Id. So Add cannot collide.
                idToIndexMap.Add(clk.Id, graphNode.Id);
                topLevelClocks.Add(clk.Id, clk);
            }

            foreach (CyP35ClockInfo srcClk in clocks)
            {
                if (srcClk.HasSrcClk)
                {
                    // Removing an id that is not in topLevelClocks, such as a missing source, does
                    // nothing.
                    topLevelClocks.Remove(srcClk.SrcClkID);
                    if (idToIndexMap.ContainsKey(srcClk.SrcClkID))
                    {

                        graph.AddEdge(graph.GetNodeById(idToIndexMap[srcClk.SrcClkID]), graph.GetNodeById(idToIndexMap[srcClk.Id]));
                    }
                    else
                    {
                        // A reference to an unknown source is an error only for enabled clocks.
                        // Disabled ones keep no edge and no error.
                        if (srcClk.Enabled)
                        {
                            srcClk.SetError(String.Format(cyfitlib.DWR_Error_ReferenceNotFound, srcClk.SrcClkName, srcClk.DisplayName),
                                            CyClockInfo.CyClkSolutionParts.ALL);
                        }
                    }
                }
            }

            CyGraphTopologicalSort<CyP35ClockInfo, string> topoSorter = new CyGraphTopologicalSort<CyP35ClockInfo, string>(graph);
            List<List<CyGraphNode<CyP35ClockInfo, string>>> cycles;
            LinkedList<CyGraphNode<CyP35ClockInfo, string>> sortedResults = topoSorter.TopologicalSort(out cycles);
            // Every clock in a cycle gets the same message. It closes the loop by repeating the
            // first node: a cycle A, B gives the prefix followed by " [A =>B =>A ]".
            foreach (List<CyGraphNode<CyP35ClockInfo, string>> cycle in cycles)
            {
                StringBuilder buildCycleFormat = new StringBuilder();
                buildCycleFormat.Append(cyfitlib.DWR_Error_ClockDepCycle);
                CyGraphNode<CyP35ClockInfo, String> last = null;
                buildCycleFormat.Append(" [");
                foreach (CyGraphNode<CyP35ClockInfo, String> node in cycle)
                {
                    last = (last == null) ? node : last;
                    buildCycleFormat.Append(node.Data.DisplayName);
                    buildCycleFormat.Append(" =>");
                }
                buildCycleFormat.Append(last.Data.DisplayName);
                buildCycleFormat.Append(" ]");
                String clkErrorMsg = buildCycleFormat.ToString();
                foreach (CyGraphNode<CyP35ClockInfo, String> node in cycle)
                {
                    node.Data.SetError(clkErrorMsg, CyClockInfo.CyClkSolutionParts.ALL);
                }
            }

            // First pass keeps only system and source-only clocks, in topological order, so they
            // are solved before any clock that may take them as a source.
            foreach (CyGraphNode<CyP35ClockInfo, String> node in sortedResults)
            {
                if (node.Data.Scope == CyClockScope.SYSTEM_CLOCK
                    || node.Data.Scope == CyClockScope.SOURCE_ONLY_CLOCK)
                {
                    retVal.Add(node.Data);
                }
            }

            SortedList<ICyClockInfoQuery, ICyClockInfoQuery> localClockParent = new SortedList<ICyClockInfoQuery, ICyClockInfoQuery>();
	            SortedList<ICyClockInfoQuery, ICyClockInfoQuery> sourceOnlyClockParent = new SortedList<ICyClockInfoQuery, ICyClockInfoQuery>();

            foreach (CyGraphNode<CyP35ClockInfo, String> node in sortedResults)
            {
                if (node.Data.Scope != CyClockScope.SYSTEM_CLOCK
                    && node.Data.Scope != CyClockScope.SOURCE_ONLY_CLOCK)
                {
                    // A clock with a source, or one that feeds another clock, keeps its
                    // topological slot. Only unsourced clocks that feed nothing are set aside and
                    // sorted.
                    if (node.Data.HasSrcClk || !topLevelClocks.ContainsKey(node.Data.Id))
                    {
                        retVal.Add(node.Data);
                    }
                    else if (node.Data.Scope == CyClockScope.DESIGN_WIDE_CLOCK)
				    {
					    localClockParent.Add(node.Data, node.Data);
				    }
				    else
				    {
					    sourceOnlyClockParent.Add(node.Data, node.Data);
				    }
                }
            }

            foreach (ICyClockInfoQuery clkQuery in localClockParent.Keys)
            {
                // post processed so that the system can avoid the odd situations until
                // such a time that it can be automatically determined.
                retVal.Add((CyP35ClockInfo)clkQuery);
            }
            foreach (ICyClockInfoQuery clkQuery in sourceOnlyClockParent.Keys)
            {
                // post processed so that the system can avoid the odd situations until
                // such a time that it can be automatically determined.
                retVal.Add((CyP35ClockInfo)clkQuery);
            }
            return retVal;
        }

        /// <summary>
        /// v1 path, run here only on the clone made by SolveClocks_v2. Only clocks in
        /// pvt_GetSortedClocks_v1's list are reset and scheduled, and Solve_v1 receives that
        /// name-sorted list rather than the topological one.
        /// </summary>
        private void SolveClocks_v1()
	    {
            // retrieve the sorted clocks from the clock model
            List<CyP35ClockInfo> schedule = pvt_GetSortedClocks_v1();

            foreach (CyP35ClockInfo clock in schedule)
            {
                clock.ResetSolution();
            }

            List<CyP35ClockInfo> clocks = pvt_ComputeSchedule_v1(schedule);
            SolveClkDomains();

            foreach (CyP35ClockInfo clk in clocks)
            {
                if (clk.Enabled && clk.Error.IsOk)
                {
                    clk.Solve_v1(this, schedule);
                }
            }

            CyElabInfo info = GetElabInfo();
            foreach (CyP35ClockInfo clk in clocks)
            {
                if (clk.Error.IsOk)
					clk.CheckDRCs(this, info);
            }
            CheckDRCs(info);

            LogClocks();
        }

	    #region V1 Clock Inference
        private List<CyP35ClockInfo> pvt_GetSortedClocks_v1()
		{
			// Groups clocks by scope and sorts each group by netlist name. A second clock with the
			// same netlist name in the same scope is dropped, so v1 neither resets nor solves it.
			Dictionary<CyClockScope, SortedList<String, CyP35ClockInfo>> clocksByScope = new Dictionary<CyClockScope, SortedList<String, CyP35ClockInfo>>();

			foreach (CyP35ClockInfo clk in Clocks)
			{
				if (!clocksByScope.ContainsKey(clk.Scope))
					clocksByScope[clk.Scope] = new SortedList<String, CyP35ClockInfo>();

				if (!clocksByScope[clk.Scope].ContainsKey(clk.NetlistName))
					clocksByScope[clk.Scope].Add(clk.NetlistName, clk);
			}

			// Fixed scope order for the v1 schedule: system clocks first, unassigned clocks last.
			CyClockScope[] scopeOrder = new CyClockScope[]
			{
				CyClockScope.SYSTEM_CLOCK, CyClockScope.DESIGN_WIDE_CLOCK, CyClockScope.SOURCE_ONLY_CLOCK,
				CyClockScope.LOCAL_CLOCK, CyClockScope.UNASSIGNED_CLOCK
			};

			List<CyP35ClockInfo> retVal = new List<CyP35ClockInfo>();

			foreach (CyClockScope scope in scopeOrder)
			{
				if (clocksByScope.ContainsKey(scope))
					retVal.AddRange(clocksByScope[scope].Values);
			}

            return retVal;
        }

        // Convert clocks to a Graph
		// Perform Topological Sort on Graph
		// Return Topologically Sorted Graph as a List
        private static List<CyP35ClockInfo> pvt_ComputeSchedule_v1(IEnumerable<CyP35ClockInfo> clocks)
        {
            // Same graph, reference and cycle handling as pvt_ComputeSchedule. The difference is
            // at the end, where every unsourced clock that feeds nothing goes into one sorted list
            // regardless of scope.
            Dictionary<string, int> idToIndexMap = new Dictionary<string, int>();
			Dictionary<string, CyP35ClockInfo> topLevelClocks = new Dictionary<string, CyP35ClockInfo>();

			List<CyP35ClockInfo> retVal = new List<CyP35ClockInfo>();

            CyGraph<CyP35ClockInfo, String> graph = new CyGraph<CyP35ClockInfo, string>(true);

			foreach (CyP35ClockInfo clk in clocks)
			{
				CyGraphNode<CyP35ClockInfo, String> graphNode = graph.AddNode(clk);
				idToIndexMap.Add(clk.Id, graphNode.Id);
				topLevelClocks.Add(clk.Id, clk);
			}

			foreach (CyP35ClockInfo srcClk in clocks)
			{
				if (srcClk.HasSrcClk)
				{
					topLevelClocks.Remove(srcClk.SrcClkID);
					if (idToIndexMap.ContainsKey(srcClk.SrcClkID))
					{

						graph.AddEdge(graph.GetNodeById(idToIndexMap[srcClk.SrcClkID]), graph.GetNodeById(idToIndexMap[srcClk.Id]));
					}
					else
					{
						if (srcClk.Enabled)
						{
							srcClk.SetError(String.Format(cyfitlib.DWR_Error_ReferenceNotFound, srcClk.SrcClkName, srcClk.DisplayName),
											CyClockInfo.CyClkSolutionParts.ALL);
						}
					}
				}
			}

            CyGraphTopologicalSort<CyP35ClockInfo, string> topoSorter = new CyGraphTopologicalSort<CyP35ClockInfo, string>(graph);
			List<List<CyGraphNode<CyP35ClockInfo, string>>> cycles;
			LinkedList<CyGraphNode<CyP35ClockInfo, string>> sortedResults = topoSorter.TopologicalSort(out cycles);
            foreach (List<CyGraphNode<CyP35ClockInfo, string>> cycle in cycles)
            {
                StringBuilder buildCycleFormat = new StringBuilder();
                buildCycleFormat.Append(cyfitlib.DWR_Error_ClockDepCycle);
                CyGraphNode<CyP35ClockInfo, String> last = null;
                buildCycleFormat.Append(" [");
                foreach (CyGraphNode<CyP35ClockInfo, String> node in cycle)
                {
                    last = (last == null) ? node : last;
                    buildCycleFormat.Append(node.Data.DisplayName);
                    buildCycleFormat.Append(" =>");
                }
                buildCycleFormat.Append(last.Data.DisplayName);
                buildCycleFormat.Append(" ]");
                String clkErrorMsg = buildCycleFormat.ToString();
                foreach (CyGraphNode<CyP35ClockInfo, String> node in cycle)
                {
                    node.Data.SetError(clkErrorMsg, CyClockInfo.CyClkSolutionParts.ALL);
                }
            }
		
            foreach (CyGraphNode<CyP35ClockInfo, string> node in sortedResults)
            {
                if (node.Data.Scope == CyClockScope.SYSTEM_CLOCK
                    || node.Data.Scope == CyClockScope.SOURCE_ONLY_CLOCK)
                {
                    retVal.Add(node.Data);
                }
            }

            SortedList<ICyClockInfoQuery, ICyClockInfoQuery> localClockParent = new SortedList<ICyClockInfoQuery, ICyClockInfoQuery>();

            foreach (CyGraphNode<CyP35ClockInfo, string> node in sortedResults)
            {
                if (node.Data.Scope != CyClockScope.SYSTEM_CLOCK
                    && node.Data.Scope != CyClockScope.SOURCE_ONLY_CLOCK)
                {
                    if (node.Data.HasSrcClk || !topLevelClocks.ContainsKey(node.Data.Id))
                    {
                        retVal.Add(node.Data);
                    }
                    else
                    {
                        localClockParent.Add(node.Data, node.Data);
                    }
                }
            }

            foreach (ICyClockInfoQuery clkQuery in localClockParent.Keys)
            {
                // post processed so that the system can avoid the odd situations until
                // such a time that it can be automatically determined.
                retVal.Add((CyP35ClockInfo)clkQuery);
            }
            return retVal;
        }
        #endregion

		/// <summary>
		/// Rebuilds every notice from scratch after purging the old set: first the model-wide DRC
		/// error, then one combined notice for all solver changes, with a bullet line and the
		/// locations of each changed clock, then each clock's own error and warning.
		/// </summary>
		protected override void UpdateErrors()
		{	
			NoticeSet.Purge(null, null);

			if (Error != null && Error.IsNotOk)
			{
			    fit.ClockModelError(NoticeSet, GetProjectId(DWRMgr), this, m_errorLocs, Error.Message);
			}

	        if (m_solverChangedInfos.Count > 0)
	        {
	            StringBuilder infos = new StringBuilder();
                infos.Append(Environment.NewLine);
	            List<CyDocLoc> locs = new List<CyDocLoc>();

	            foreach (var info in m_solverChangedInfos)
	            {
	                locs.AddRange(CreateDocLoc(info.Key));
                    infos.Append("* ").AppendLine(info.Value);
	            }

	            pft.ClocksSolvedDifferentWithV2OfSolver(NoticeSet, GetProjectId(DWRMgr), this, locs, infos.ToString());
	        }

			foreach (CyP35ClockInfo clock in Clocks)
			{
				IEnumerable<CyDocLoc> locs = null;

				if (clock.Error.IsNotOk)
				{
					locs = CreateDocLoc(clock);
					fit.ClockError(NoticeSet, GetProjectId(DWRMgr), this, locs, clock.Error.Message);
				}

				// Locations computed for the error are reused for the warning, so CreateDocLoc
				// runs at most once per clock.
				if (!String.IsNullOrEmpty(clock.Warning))
				{
					if (locs == null)
					{
						locs = CreateDocLoc(clock);
					}

					fit.ClockWarning(NoticeSet, GetProjectId(DWRMgr), this, locs, clock.Warning);
				}
			}
		}

        /// <summary>
        /// Local clocks and the name map are flushed first so the reload rebuilds them from the
        /// design alone. With a null design no local clocks come back, but the model is still
        /// re-solved and change listeners are notified.
        /// </summary>
        protected override void ReloadDesignInfo(CyFullDesign design)
        {
            FlushLocalClocks();
            // Setting USBUsedInDesign re-solves on its own when the value changes, before the
            // final SolveClocks below.
            UpdateUSBUsedInDesign(design);
            if (design != null)
            {
                // reload all the known instances, check if they are still existant and visible.
                UpdateKnownInstances(design, IsClock);

                // load all the new instances.
                LoadLocalClocks(design);
            }

            SolveClocks();

            OnModelChanged(EventArgs.Empty);
        }

	    private void UpdateUSBUsedInDesign(CyFullDesign design)
        {
            List<CyInst> usbComps = GetAllInstancesOfComp(design, IsUSB);
            USBUsedInDesign = usbComps.Count > 0;
        }

		private void LoadLocalClocks(CyFullDesign design)
		{
		    // Collected first and removed in a second pass so m_clocks is not changed while it is
		    // being enumerated.
		    List<CyP35ClockInfo> localClocks = new List<CyP35ClockInfo>();
		    foreach (CyP35ClockInfo clk in Clocks)
		    {
                if (clk.Scope == CyClockScope.LOCAL_CLOCK)
                {
                    localClocks.Add(clk);
                }
		    }

            foreach (CyP35ClockInfo clk in localClocks)
            {
                pvt_RemoveClock(clk.Id);
            }

            // Each known instance produces exactly one local clock, a CyClockInfoError when its
            // parameters are bad, so every instance stays represented.
            foreach (String guidPath in InstIDs)
			{
                CyInst inst = GetInstance(guidPath);
                LoadInstAsLocal(design, guidPath, inst);
			}

            if (DWRMgr != null)
            {
                CyResourceEntry resourceEntry;
                if (DWRMgr.TryGetAssociatedData(CyResourceDWRKey.UnifiedClocks, out resourceEntry))
                {
                    var localInfo = resourceEntry.GetValueAs<CyDictionary<String, CyResourceEntry>>();
                    // Stored "LocalClks" settings are applied on top of the clocks just built.
                    // GetLocalClocks yields clocks already in the model, so LoadClocks only
                    // initialises them and adds none.
                    LoadClocks(localInfo, "LocalClks", GetLocalClocks);
                }
            }
		}

        private void LoadInstAsLocal(CyFullDesign design, string guidPath, CyInst inst)
        {
            // Parameters are checked in a fixed order, and the first missing or errored one
            // produces a CyClockInfoError that is still registered through FinishLoadInstAsLocal
            // before returning.
            CyP35ClockInfo clk = null;

            CyParam param = inst.GetParamByName("desired_freq");
            if (param == null || param.IsInErrorState)
            {
                clk = new CyClockInfoError(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK, "The desired_freq parameter has an error.");
                FinishLoadInstAsLocal(inst, guidPath, clk);
                return;
            }
            float desiredFreq = (float)param.Value.GetValueAsFloat();

            param = inst.GetParamByName("desired_freq_unit");
            if (param == null || param.IsInErrorState)
            {
                clk = new CyClockInfoError(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK, "The desired_freq_unit parameter has an error.");
                FinishLoadInstAsLocal(inst, guidPath, clk);
                return;
            }
            byte desiredFreqUnit = param.Value.GetValueAsUInt8();

            CyParam sourceClockName = inst.GetParamByName("source_clock_name");
            CyParam sourceClockID = inst.GetParamByName("source_clock_id");
            if (sourceClockID == null || sourceClockID.IsInErrorState)
            {
                clk = new CyClockInfoError(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK, "The source_clock_id parameter has an error.");
                FinishLoadInstAsLocal(inst, guidPath, clk);
                return;
            }

            CyParam divisorParam = inst.GetParamByName("divisor");
            if (divisorParam == null || divisorParam.IsInErrorState)
            {
                clk = new CyClockInfoError(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK, "The divisor parameter has an error.");
                FinishLoadInstAsLocal(inst, guidPath, clk);
                return;
            }
            uint divisor = divisorParam.Value.GetValueAsUInt32();

            CyParam isFreq = inst.GetParamByName("is_freq");
            if (isFreq == null || isFreq.IsInErrorState)
            {
                clk = new CyClockInfoError(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK, "The is_desired_freq parameter has an error.");
                FinishLoadInstAsLocal(inst, guidPath, clk);
                return;
            }

            CyParam isDiv = inst.GetParamByName("is_divider");
            if (isDiv == null || isDiv.IsInErrorState)
            {
                clk = new CyClockInfoError(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK, "The is_divider parameter has an error.");
                FinishLoadInstAsLocal(inst, guidPath, clk);
                return;
            }

            CyParam isDirect = inst.GetParamByName("is_direct");
            if (isDirect == null || isDirect.IsInErrorState)
            {
                clk = new CyClockInfoError(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK, "The is_direct parameter has an error.");
                FinishLoadInstAsLocal(inst, guidPath, clk);
                return;
            }

            CyParam minusToleranceParam = inst.GetParamByName("minus_tolerance");
            if (minusToleranceParam == null || minusToleranceParam.IsInErrorState)
            {
                clk = new CyClockInfoError(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK, "The minus_tolerance parameter has an error.");
                FinishLoadInstAsLocal(inst, guidPath, clk);
                return;
            }
            CyParam plusToleranceParam = inst.GetParamByName("plus_tolerance");
            if (plusToleranceParam == null || plusToleranceParam.IsInErrorState)
            {
                clk = new CyClockInfoError(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK, "The plus_tolerance parameter has an error.");
                FinishLoadInstAsLocal(inst, guidPath, clk);
                return;
            }

            CyParam checkTolParam = inst.GetParamByName("CheckTolerance");
            if (checkTolParam == null || checkTolParam.IsInErrorState)
            {
                clk = new CyClockInfoError(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK, "The CheckTolerance parameter has an error.");
                FinishLoadInstAsLocal(inst, guidPath, clk);
                return;
            }

            CyParam syncWithBusClkParam = inst.GetParamByName("SyncWithBusClk");
            if (syncWithBusClkParam == null || syncWithBusClkParam.IsInErrorState)
            {
                clk = new CyClockInfoError(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK, "The SyncWithBusClk parameter has an error.");
                FinishLoadInstAsLocal(inst, guidPath, clk);
                return;
            }

            // The kind is chosen by precedence. An empty source id means auto even if is_divider
            // is set. Then is_divider selects a named divider, is_direct a direct alias, and
            // is_freq a named source with a fixed frequency. A source id with none of the flags
            // set becomes an error clock.
            if (String.IsNullOrEmpty(sourceClockID.Value.GetValueAsString()))
            {//We are auto now
                clk = new CyClockInfoAuto(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK,
                                          desiredFreq, desiredFreqUnit);
                clk.PlusTolerancePercent = plusToleranceParam.Value.GetValueAsFloat();
                clk.MinusTolerancePercent = minusToleranceParam.Value.GetValueAsFloat();
                clk.CheckTolerance = checkTolParam.Value.GetValueAsBool();
                clk.SyncWithMasterClk = syncWithBusClkParam.Value.GetValueAsBool();
            } else if (isDiv.Value.GetValueAsBool())
            {//We are named divider
                clk = new CyClockInfoNamedSource(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK,
                                                  sourceClockID.Value.GetValueAsString(),
                                                  sourceClockName.Value.GetValueAsString(), divisor);
                clk.PlusTolerancePercent = plusToleranceParam.Value.GetValueAsFloat();
                clk.MinusTolerancePercent = minusToleranceParam.Value.GetValueAsFloat();
                clk.CheckTolerance = checkTolParam.Value.GetValueAsBool();
                clk.SyncWithMasterClk = syncWithBusClkParam.Value.GetValueAsBool();
            } else if (isDirect.Value.GetValueAsBool())
            {//We are direct
                clk = new CyClockInfoNamedSource(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK,
                                            sourceClockID.Value.GetValueAsString(),
                                            sourceClockName.Value.GetValueAsString(), true);
                clk.PlusTolerancePercent = plusToleranceParam.Value.GetValueAsFloat();
                clk.MinusTolerancePercent = minusToleranceParam.Value.GetValueAsFloat();
                clk.CheckTolerance = checkTolParam.Value.GetValueAsBool();
                clk.SyncWithMasterClk = syncWithBusClkParam.Value.GetValueAsBool();
            }
            else if (isFreq.Value.GetValueAsBool())
            {//is named and is fixed freq
                clk = new CyClockInfoNamedSource(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK,
                                                  sourceClockID.Value.GetValueAsString(),
                                                  sourceClockName.Value.GetValueAsString(),
                                                  desiredFreq, desiredFreqUnit);
                clk.PlusTolerancePercent = plusToleranceParam.Value.GetValueAsFloat();
                clk.MinusTolerancePercent = minusToleranceParam.Value.GetValueAsFloat();
                clk.CheckTolerance = checkTolParam.Value.GetValueAsBool();
                clk.SyncWithMasterClk = syncWithBusClkParam.Value.GetValueAsBool();
            } else
            {
                clk = new CyClockInfoError(guidPath, inst.HierName, inst.NetlistName, CyClockScope.LOCAL_CLOCK,
                                            "Internal Error -- Unexpected parameter configuration in clock component.");
            }

            // Only clocks without an error get a preferred domain from the nets they drive. A
            // missing EnableDigitalDomainOutput parameter counts as false.
            if (clk.Error.IsOk)
            {
                CyParam useDigOutParam = inst.GetParamByName("EnableDigitalDomainOutput");
                bool useDigOut = useDigOutParam != null && useDigOutParam.Value.GetValueAsBool();
                SolveLocalClkPrefferedDomain(design, inst, clk, useDigOut);
            }

            FinishLoadInstAsLocal(inst, guidPath, clk);
        }

        /// <summary>
        /// Registers the clock and records its hierarchical name against the guid path, which is
        /// the id callers later look up by name.
        /// </summary>
        private void FinishLoadInstAsLocal(CyInst inst, String guidPath, CyP35ClockInfo clk)
        {
            pvt_AddClock(clk);
            m_localNameIdMap.Add(inst.HierName, guidPath);
        }

	    /// <summary>
		/// Removes all clocks that ARE local.
		/// </summary>
		private void FlushLocalClocks()
		{
			// The name map is cleared together with the clocks it points to, so it never refers to
			// removed clocks.
			m_localNameIdMap.Clear();

			List<String> clksToRemove = new List<String>();
			foreach (CyP35ClockInfo clk in Clocks)
			{
				if (clk.Scope == CyClockScope.LOCAL_CLOCK)
			    {
			        clksToRemove.Add(clk.Id);
			    }
			}

			foreach (String clkID in clksToRemove)
			{
				pvt_RemoveClock(clkID);
			}
		}

		/// <summary>
		/// Every clock's solved domain is first reset to its preferred one. Local direct-connect
		/// clocks are then grouped under the clock they alias, and each group is solved jointly so
		/// the source and its aliases share one domain. A direct clock whose source is missing
		/// keeps its own preference, and design-wide direct clocks are not grouped.
		/// </summary>
		private void SolveClkDomains()
		{
			Dictionary<CyP35ClockInfo, List<CyP35ClockInfo>> aliasClkDict = new Dictionary<CyP35ClockInfo, List<CyP35ClockInfo>>();
			foreach (CyP35ClockInfo clk in Clocks)
			{
				clk.SetSolvedDomain(clk.PrefferedDomainInfo, true);

                if (!GetClockIsDirectConnect(clk.Id))
                {
                    continue;
                }

                if (clk.Scope != CyClockScope.LOCAL_CLOCK)
                {
                    continue;
                }

				CyP35ClockInfo aliasedNetwork = pvt_GetClockById(clk.SrcClkID);
				
				if (aliasedNetwork != null)
				{
					if (!aliasClkDict.ContainsKey(aliasedNetwork))
					{
						aliasClkDict.Add(aliasedNetwork, new List<CyP35ClockInfo>());
					}

					aliasClkDict[aliasedNetwork].Add(clk);
				}

			}

			foreach (KeyValuePair<CyP35ClockInfo, List<CyP35ClockInfo>> numSrcNetwork_aliasNetworks in aliasClkDict)
			{
				_solveClkDomain(numSrcNetwork_aliasNetworks.Key, numSrcNetwork_aliasNetworks.Value);
			}
		}

		/// <summary>
		/// The source's preference counts only when it is fixed, so a flexible source lets its
		/// aliases decide. If the joint result is still flexible, a domain the user picked on the
		/// source wins. Example: a flexible digital source with one analog-only alias gives
		/// AnalogCount 1 and a fixed Analog result for all of them.
		/// </summary>
		private void _solveClkDomain(CyP35ClockInfo srcClk, List<CyP35ClockInfo> localAliases)
		{
			CyDomainSolverHelper helper = new CyDomainSolverHelper();
			List<String> clkNames = new List<String>();
			clkNames.Add(srcClk.DisplayName);

			if (!srcClk.PrefferedDomainInfo.DomainCanBeEither)
			{
				helper.Update(srcClk.PrefferedDomainInfo);
			}

			foreach (CyP35ClockInfo localAlias in localAliases)
			{
				helper.Update(localAlias.PrefferedDomainInfo);
				clkNames.Add(localAlias.DisplayName);
			}

			CyClockDomainInfo solvedInfo = helper.Solve(clkNames.ToArray());

            if (solvedInfo.DomainCanBeEither && srcClk.UserSelectedDomainInfo != null)
            {
                solvedInfo = srcClk.UserSelectedDomainInfo;
            }

			srcClk.SetSolvedDomain(solvedInfo, true);
			foreach (CyP35ClockInfo localAlias in localAliases)
			{
				localAlias.SetSolvedDomain(solvedInfo, false);
			}
		}

		/// <summary>
		/// Solves clock_out's net. With the digital-domain output enabled, it also solves
		/// dig_domain_out's net. A failure there adds DigitalDomainOutputErr to an otherwise good
		/// result while keeping its domain, and an existing error on clock_out's result is kept as
		/// is.
		/// </summary>
		private void SolveLocalClkPrefferedDomain(CyFullDesign design, CyInst inst, CyP35ClockInfo clkInfo, bool useDigitalDomainOutput)
		{
			CyFlatDesign flat = design.FlatDesign;

		    CyClockDomainInfo solvedInfo = _calculatePrefferedDomain(inst, clkInfo, flat, ClkTermName, useDigitalDomainOutput);
		    if (useDigitalDomainOutput)
		    {
                CyClockDomainInfo digOutDomainInfo = _calculatePrefferedDomain(inst, clkInfo, flat, DigitalDomainOutputClkTermName, useDigitalDomainOutput);
		        if (digOutDomainInfo.Error.IsNotOk && solvedInfo.Error.IsOk)
		        {
		            solvedInfo = new CyClockDomainInfo(solvedInfo.Domain, solvedInfo.DomainCanBeEither, new CyErr(cyp3fit.DigitalDomainOutputErr));
		        }
		    }

            clkInfo.PrefferedDomainInfo = solvedInfo;
		}

        private CyClockDomainInfo _calculatePrefferedDomain(CyInst inst, CyP35ClockInfo clkInfo, CyFlatDesign flat, String clkTermName, bool useDigitalDomainOutput)
        {
            // If the instance or terminal cannot be found in the flat design, no net is scanned
            // and only the seed from the digital-output flag decides. With no seed the helper
            // returns a flexible Digital result.
            CyFlatInst flattenedInst = flat.GetInstByElabInst(inst);
            CyFlatSignal clkNetwork = null;
            if (flattenedInst != null)
            {           
                CyFlatTerminal termOfClk = flattenedInst.GetTerminalByName(clkTermName);
                if (termOfClk != null) clkNetwork = termOfClk.GetSignal();
            }

            CyDomainSolverHelper helper = new CyDomainSolverHelper();
            if (useDigitalDomainOutput && clkTermName == ClkTermName)
            {
                helper.AddAnalogOnly();
            }
            else if (useDigitalDomainOutput && clkTermName == DigitalDomainOutputClkTermName)
            {
                helper.AddDigitalOnly();
            }

            if (clkNetwork != null)
            {
                for (int cTermNo = 0; cTermNo < clkNetwork.TerminalCount; ++cTermNo)
                {
                    CyFlatTerminal term = clkNetwork.GetTerminal(cTermNo);

                    CyFlatInst fcInst = term.Inst;
                    // The clock's own terminals and terminals without an instance add nothing to
                    // the counts.
                    if (fcInst == null || fcInst == flattenedInst)
                    {
                        continue;
                    }

                    String compName = fcInst.ElabInst.ComponentName;
                    // Each other terminal on the net adds one count by its content domain, and
                    // ILLEGAL adds none. Example: a timer "clock" (DIGITAL) and an SC block "aclk"
                    // (EITHER_FAVOR_ANALOG) on one net give a fixed Digital result.
                    ContentDomain domain = GetContentDomain(compName, term.ElabTerm);
                    switch (domain)
                    {
                        case ContentDomain.ILLEGAL:
                            continue;

                        case ContentDomain.DIGITAL:
                            helper.AddDigitalOnly();
                            continue;

                        case ContentDomain.ANALOG:
                            helper.AddAnalogOnly();
                            continue;

                        case ContentDomain.EITHER_FAVOR_DIGITAL:
                            helper.AddFavorsDigital();
                            continue;

                        case ContentDomain.EITHER_FAVOR_ANALOG:
                            helper.AddFavorsAnalog();
                            continue;

                        default:
                            continue;
                    } 
                }
            }

            var retVal = helper.Solve(new[] { clkInfo.DisplayName });
            return retVal;
        }

        /// <summary>
        /// Any terminal with a direction, and undirected normal, analog or multiwire terminals, are
        /// ILLEGAL and not counted. Clock-type and other undirected terminals are classified by
        /// component set and base name, and unknown sets fall back to DEFAULT_CONTENT_DOMAIN.
        /// </summary>
        private ContentDomain GetContentDomain(String compName, CyTerminal term)
        {
            switch (term.Direction)
            {
                case CyTermDir.IN:
                case CyTermDir.INOUT:
                case CyTermDir.OUT:
                    return ContentDomain.ILLEGAL;

                case CyTermDir.NONE:
                default:
                    switch (term.TermType)
                    {
                        case CyTermType.NORMAL:
                        case CyTermType.ANALOG:
                        case CyTermType.MULTIWIRE:
                            return ContentDomain.ILLEGAL;

                        case CyTermType.CLOCK:
                        default:
                            {
                                String termName = term.BaseName;
                                ContentDomain retVal = DEFAULT_CONTENT_DOMAIN;
                                CySystemComponents.Set set;
                                if (CySystemComponents.TryGetSystemComponentType(compName, out set)) switch (set)
                                {
                                    case CySystemComponents.Set.DELTA_SIGMA_MODE:
                                            retVal = GetDeltaSigmaModeClockDomain(termName);
                                            break;

                                        case CySystemComponents.Set.DECMULTBASE:
                                            retVal = GetDecimatorClockDomain(termName);
                                            break;

                                        case CySystemComponents.Set.SE_VIDAC:
                                            retVal = GetVIDACClockDomain(termName);
                                            break;

                                        case CySystemComponents.Set.SC_BLOCK:
                                            retVal = GetSCBlockClockDomain(termName);
                                            break;

                                        case CySystemComponents.Set.COMP_COMP:
                                            retVal = GetComparatorClockDomain(termName);
                                            break;

                                        case CySystemComponents.Set.CSAbuf:
                                            retVal = GetCSAbufClockDomain(termName);
                                            break;

                                        case CySystemComponents.Set.M_MSADC:
                                            retVal = GetSARClockDomain(termName);
                                            break;

                                        case CySystemComponents.Set.SE_CANFD:
                                            retVal = GetCANClockDomain(termName);
                                            break;

                                        case CySystemComponents.Set.SE_I2C:
                                            retVal = GetI2CClockDomain(termName);
                                            break;

                                        case CySystemComponents.Set.SE_TIMER:
                                            retVal = GetTimerClockDomain(termName);
                                            break;

                                        case CySystemComponents.Set.DFB:
                                            retVal = GetDFBClockDomain(termName);
                                            break;

                                        case CySystemComponents.Set.SE_LCD:
                                            retVal = GetLCDClockDomain(termName);
                                            break;

                                        case CySystemComponents.Set.EMIF:
	                                        retVal = GetEMIFClockDomain(termName);
                                            break;

	                                    case CySystemComponents.Set.Port:
	                                    case CySystemComponents.Set.PortCLC:
	                                    case CySystemComponents.Set.PortCLx:
	                                    case CySystemComponents.Set.Port_CL:
		                                    retVal = GetPortClockDomain(termName);
		                                    break;

	                                    case CySystemComponents.Set.PortSC:
		                                    retVal = GetCSPortClockDomain(termName);
		                                    break;

	                                    case CySystemComponents.Set.Pins:
		                                    retVal = GetPinsClockDomain(termName);
		                                    break;

	                                    case CySystemComponents.Set.BUFOE:
		                                    retVal = GetBufoeClockDomain(termName);
		                                    break;

	                                    case CySystemComponents.Set.DMAC:
											retVal = GetDMAClockDomain(termName);
											break;

										case CySystemComponents.Set.MACRO_isr:
											retVal = GetISRClockDomain(termName); 
											break;

                                        default:
                                            break;
                                }

                                return retVal;
                            }
                    }
            }
        }

        /// <summary>
        /// Interrupt terminals always favour digital, listed or not.
        /// </summary>
        private ContentDomain GetISRClockDomain(String termName)
        {
	        switch (termName)
	        {
		        case "int_signal":
			        return ContentDomain.EITHER_FAVOR_DIGITAL;
	        }
	        return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

        /// <summary>
        /// Only "nrq" is excluded from the count. Every other DMA terminal favours digital.
        /// </summary>
        private ContentDomain GetDMAClockDomain(String termName)
        {
	        switch (termName)
	        {
		        case "drq":
		        case "trq":
			        return ContentDomain.EITHER_FAVOR_DIGITAL;
		        case "nrq":
			        return ContentDomain.ILLEGAL;
	        }
	        return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

		/// <summary>
		/// Output terminals "y" and "yfb" are not counted. All other names favour digital.
		/// </summary>
		private ContentDomain GetBufoeClockDomain(String termName)
		{
			switch (termName)
			{
				case "y":
                case "yfb":
					return ContentDomain.ILLEGAL;
				case "x":
				case "oe":
					return ContentDomain.EITHER_FAVOR_DIGITAL;
			}

			return ContentDomain.EITHER_FAVOR_DIGITAL;
		}

		/// <summary>
		/// Names are matched by prefix in this order, so the first matching prefix decides. Names
		/// matching none favour digital. The "interrupt " prefix includes the trailing space, so it
		/// matches only names that carry that space.
		/// </summary>
		private ContentDomain GetPinsClockDomain(String termName)
		{
			if (termName.StartsWith("oe"))
				return ContentDomain.EITHER_FAVOR_DIGITAL;
			if (termName.StartsWith("y"))
				return ContentDomain.EITHER_FAVOR_DIGITAL;
			if (termName.StartsWith("io"))
				return ContentDomain.ILLEGAL;
			if (termName.StartsWith("fb"))
				return ContentDomain.ILLEGAL;
			if (termName.StartsWith("analog"))
				return ContentDomain.ILLEGAL;
			if (termName.StartsWith("siovref"))
				return ContentDomain.ILLEGAL;
			if (termName.StartsWith("interrupt "))
				return ContentDomain.ILLEGAL;
			if (termName.StartsWith("annotation"))
				return ContentDomain.ILLEGAL;

			return ContentDomain.EITHER_FAVOR_DIGITAL;
		}

        /// <summary>
        /// Only "a" is excluded. "i", "clock" and any other name favour digital.
        /// </summary>
        private ContentDomain GetCSPortClockDomain(String termName)
        {
			switch (termName)
			{
				case "a": return ContentDomain.ILLEGAL;
				case "i": return ContentDomain.EITHER_FAVOR_DIGITAL;
				case "clock": return ContentDomain.EITHER_FAVOR_DIGITAL;
			}

			return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

		/// <summary>
		/// Input, analog and interrupt terminals are excluded. "o", "oe" and unlisted names favour
		/// digital.
		/// </summary>
		private ContentDomain GetPortClockDomain(String termName)
		{
			switch (termName)
			{
				case "a": return ContentDomain.ILLEGAL;
				case "i": return ContentDomain.ILLEGAL;
				case "irq": return ContentDomain.ILLEGAL;
				case "o": return ContentDomain.EITHER_FAVOR_DIGITAL;
				case "oe": return ContentDomain.EITHER_FAVOR_DIGITAL;
				case "verf": return ContentDomain.ILLEGAL;
				case "io": return ContentDomain.ILLEGAL;
			}

			return ContentDomain.EITHER_FAVOR_DIGITAL;
		}

	    /// <summary>
	    /// Every listed EMIF terminal except the two UDB handshake terminals is excluded from the
	    /// count.
	    /// </summary>
	    private ContentDomain GetEMIFClockDomain(string termName)
	    {
		    switch (termName)
		    {
				case "clock": return ContentDomain.ILLEGAL;
				case "ce": return ContentDomain.ILLEGAL;
				case "oe": return ContentDomain.ILLEGAL;
				case "adsc": return ContentDomain.ILLEGAL;
				case "sleep": return ContentDomain.ILLEGAL;
				case "wr": return ContentDomain.ILLEGAL;
				case "data_oe_n": return ContentDomain.ILLEGAL;
				case "xmem_wr": return ContentDomain.ILLEGAL;
				case "xmem_rd": return ContentDomain.ILLEGAL;
				case "udb_ready": return ContentDomain.EITHER_FAVOR_DIGITAL;
				case "udb_stall": return ContentDomain.EITHER_FAVOR_DIGITAL;
		    }
			return ContentDomain.EITHER_FAVOR_DIGITAL;
	    }

	    /// <summary>
	    /// Only "bias" is excluded. All other LCD terminals, listed or not, favour digital.
	    /// </summary>
	    private static ContentDomain GetLCDClockDomain(String termName)
        {
            switch (termName)
            {
                case "bias": return ContentDomain.ILLEGAL;
                case "drive_en": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "en_hi": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "frame": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "data_clk": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "int_clr": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "lp_ack_udb": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "mode_1": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "mode_2": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "interrupt": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "dac_dis": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "chop_clk": return ContentDomain.EITHER_FAVOR_DIGITAL;
            }

            return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

        /// <summary>
        /// The DFB "clock" is the one terminal here that forces a digital-only domain. Outputs, DMA
        /// requests and the interrupt are excluded.
        /// </summary>
        private ContentDomain GetDFBClockDomain(String termName)
        {
            switch (termName)
            {
                case "clock": return ContentDomain.DIGITAL;
                case "in_1": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "out_1": return ContentDomain.ILLEGAL;
                case "in_2": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "out_2": return ContentDomain.ILLEGAL;
                case "dmareq_1": return ContentDomain.ILLEGAL;
                case "dmareq_2": return ContentDomain.ILLEGAL;
                case "interrupt": return ContentDomain.ILLEGAL;
            }

            return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

        /// <summary>
        /// A timer's "clock" forces digital. Its control inputs only favour digital, and its
        /// outputs are excluded.
        /// </summary>
        private ContentDomain GetTimerClockDomain(String termName)
        {
            switch (termName)
            {
                case "tc": return ContentDomain.ILLEGAL;
                case "clock": return ContentDomain.DIGITAL;
                case "kill": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "compare": return ContentDomain.ILLEGAL;
                case "enable": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "capture": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "timer_reset": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "interrupt": return ContentDomain.ILLEGAL;
            }

            return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

        /// <summary>
        /// Same shape as the timer: "clock" forces digital, inputs favour digital, outputs and the
        /// interrupt are excluded.
        /// </summary>
        private ContentDomain GetI2CClockDomain(String termName)
        {
            switch (termName)
            {
                case "clock": return ContentDomain.DIGITAL;
                case "scl_out": return ContentDomain.ILLEGAL;
                case "sda_out": return ContentDomain.ILLEGAL;
                case "scl_in": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "sda_in": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "interrupt": return ContentDomain.ILLEGAL;
            }

            return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

        /// <summary>
        /// "clock" forces digital. Only "can_rx" among the bus terminals is counted, as favouring
        /// digital.
        /// </summary>
        private ContentDomain GetCANClockDomain(String termName)
        {
            switch (termName)
            {
                case "clock": return ContentDomain.DIGITAL;
                case "can_rx": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "can_tx": return ContentDomain.ILLEGAL;
                case "can_tx_en": return ContentDomain.ILLEGAL;
                case "interrupt": return ContentDomain.ILLEGAL;
            }

            return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

        /// <summary>
        /// The clock inputs lean analog but stay flexible, so a net with only these solves to a
        /// flexible Analog result. Analog pins and outputs are excluded.
        /// </summary>
        private ContentDomain GetSARClockDomain(String termName)
        {
            switch (termName)
            {
                case "vplus": return ContentDomain.ILLEGAL;
                case "vminus": return ContentDomain.ILLEGAL;
                case "ext_pin": return ContentDomain.ILLEGAL;
                case "vrefhi_out": return ContentDomain.ILLEGAL;
                case "vref": return ContentDomain.ILLEGAL;
                case "clock": return ContentDomain.EITHER_FAVOR_ANALOG;
                case "pump_clock": return ContentDomain.EITHER_FAVOR_ANALOG;
                case "irq": return ContentDomain.ILLEGAL;
                case "data_out": return ContentDomain.ILLEGAL;
                case "eof_udb": return ContentDomain.ILLEGAL;
                case "sof_udb": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "clk_udb": return ContentDomain.EITHER_FAVOR_ANALOG;
                case "vp_ctl_udb": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "vn_ctl_udb": return ContentDomain.EITHER_FAVOR_DIGITAL;
            }

            return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

        /// <summary>
        /// Analog nodes are excluded. Only "swon" and unlisted names are counted, as favouring
        /// digital.
        /// </summary>
        private ContentDomain GetCSAbufClockDomain(String termName)
        {
            switch (termName)
            {
                case "vchan": return ContentDomain.ILLEGAL;
                case "vref": return ContentDomain.ILLEGAL;
                case "vout": return ContentDomain.ILLEGAL;
                case "swon": return ContentDomain.EITHER_FAVOR_DIGITAL;
            }

            return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

        /// <summary>
        /// Clock inputs favour analog. Unlisted names fall through to favouring digital.
        /// </summary>
        private ContentDomain GetComparatorClockDomain(String termName)
        {
            switch (termName)
            {
                case "vplus": return ContentDomain.ILLEGAL;
                case "vminus": return ContentDomain.ILLEGAL;
                case "cmpout": return ContentDomain.ILLEGAL;
                case "clock": return ContentDomain.EITHER_FAVOR_ANALOG;
                case "clk_udb": return ContentDomain.EITHER_FAVOR_ANALOG;
            }

            return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

        /// <summary>
        /// "dyn_cntl" forces digital, while the clock inputs only favour analog. So sharing a net
        /// between them yields a fixed Digital result under the helper's rules.
        /// </summary>
        private ContentDomain GetSCBlockClockDomain(String termName)
        {
            switch (termName)
            {
                case "vref": return ContentDomain.ILLEGAL;
                case "vin": return ContentDomain.ILLEGAL;
				case "modout_sync": return ContentDomain.ILLEGAL;
                case "vout": return ContentDomain.ILLEGAL;
                case "aclk": return ContentDomain.EITHER_FAVOR_ANALOG;

				// snap2udb auto-genned clock and digital element. Match it.
				case "bst_clk": return ContentDomain.EITHER_FAVOR_ANALOG;
				case "dyn_cntl": return ContentDomain.DIGITAL;

				case "clk_udb": return ContentDomain.EITHER_FAVOR_ANALOG;
            }

            return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

        /// <summary>
        /// The control inputs force digital, the strobes only favour it, and analog outputs are
        /// excluded.
        /// </summary>
        private ContentDomain GetVIDACClockDomain(String termName)
        {
            switch (termName)
            {
                case "vout": return ContentDomain.ILLEGAL;
                case "iout": return ContentDomain.ILLEGAL;
                case "reset": return ContentDomain.DIGITAL;
                case "idir": return ContentDomain.DIGITAL;
                case "ioff": return ContentDomain.DIGITAL;
                case "data": return ContentDomain.DIGITAL;
                case "strobe": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "strobe_udb": return ContentDomain.EITHER_FAVOR_DIGITAL;
            }

            return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

        /// <summary>
        /// "aclock" is the only terminal in these tables that forces a fixed analog domain. A net
        /// that also carries a DIGITAL terminal therefore produces the helper's mixed-domain error.
        /// </summary>
        private ContentDomain GetDecimatorClockDomain(String termName)
        {
            switch (termName)
            {
                case "aclock": return ContentDomain.ANALOG;
                case "mod_reset": return ContentDomain.ILLEGAL;
                case "mod_dat": return ContentDomain.DIGITAL;
                case "ext_start": return ContentDomain.EITHER_FAVOR_ANALOG;
                case "interrupt": return ContentDomain.ILLEGAL;
            }

            return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

        /// <summary>
        /// Analog inputs and "dec_clock" are excluded. The modulator and reset terminals force
        /// digital, and the analog clock inputs only favour analog.
        /// </summary>
        private ContentDomain GetDeltaSigmaModeClockDomain(String termName)
        {
            switch (termName)
            {
                case "aclock": return ContentDomain.EITHER_FAVOR_ANALOG;
                case "clk_udb": return ContentDomain.EITHER_FAVOR_ANALOG;
                case "modbit": return ContentDomain.DIGITAL;
                case "reset_udb": return ContentDomain.DIGITAL;
                case "vplus": return ContentDomain.ILLEGAL;
                case "vminus": return ContentDomain.ILLEGAL;
                case "ext_pin_1": return ContentDomain.ILLEGAL;
                case "ext_pin_2": return ContentDomain.ILLEGAL;
                case "ext_vssa": return ContentDomain.ILLEGAL;
                case "qtz_ref": return ContentDomain.ILLEGAL;
                case "dec_clock": return ContentDomain.ILLEGAL;
                case "extclk_cp_udb": return ContentDomain.EITHER_FAVOR_DIGITAL;
                case "reset_dec": return ContentDomain.DIGITAL;
                case "mod_dat": return ContentDomain.ILLEGAL;
                case "dout_udb": return ContentDomain.ILLEGAL;
            }

            return ContentDomain.EITHER_FAVOR_DIGITAL;
        }

        #region DWR Data Handling

        /// <summary>
        /// Reloads the non-local clocks from stored data, re-solves and notifies listeners.
        /// changeType is not consulted.
        /// </summary>
        protected override void ReloadDWRInfo(CyDWRChangeType changeType)
        {
            LoadInfoFromDWR();

            SolveClocks();

            OnModelChanged(EventArgs.Empty);
        }

        public override void FitterDataChanged(string fitterDBPath)
        {
            // Cleared first, so a missing file or a failed read leaves no stale placements.
            m_fitterResults.Clear();

            CyErr err;
            if (CyFile.Exists(fitterDBPath, out err))
            {
                using (FileStream archive = new FileStream(fitterDBPath, FileMode.Open, FileAccess.Read))
                {
                    CyDictionary<String, CyClockPlacement> fitterResults;
                    // The archive entry is named after this resource type. A read error leaves the
                    // map empty instead of failing.
                    err = CyMultiArchiver.ReadEntry(archive, ResourceType.ToString(), out fitterResults);
                    if (err.IsOk)
                    {
                        m_fitterResults = new CyDictionary<string, CyClockPlacement>(fitterResults);
                    }
                }
            }

            OnModelChanged(EventArgs.Empty);

            base.FitterDataChanged(fitterDBPath);
        }

        /// <summary>
        /// Refreshes the device facts before loading stored clocks, so GetUninitializedSystemClocks
        /// sees the current USB support. Unlike the reload paths it does not raise OnModelChanged.
        /// </summary>
        protected override void InitializeDeviceInfo(ICyDcDevice device)
		{
            UpdateMaxCPUSpeed(device);
            UpdateContainsUSBClk(device);

            CyResourceEntry v1Info;
            if (DWRMgr != null && !DWRMgr.TryGetAssociatedData(CyResourceDWRKey.UnifiedClocks, out v1Info) && DWRMgr.TryGetAssociatedData(CyResourceDWRKey.DesignWideClocks, out v1Info))
            {
                // they have the V1 clock clocks in the DWR, but not the v2 clocks.
                pft.UnsupportedClockDWRData(DWRMgr.MsgMgr);
            }

            LoadInfoFromDWR();

            SolveClocks();
        }

		/// <summary>
		/// With a manager, the data is written inside a grouping bracket. Without one, listeners
		/// and notices are updated directly, since nothing would otherwise react to the change.
		/// </summary>
		private void SetDataInDWRMgr(CyDictionary<String, CyResourceEntry> v2Info, Dictionary<String, String> instGuidToHierName)
        {
			if (DWRMgr != null)
            {
                DWRMgr.BeginGroupingDataSets();

				SetDataInDWRMgr(CyResourceDWRKey.UnifiedClocks, v2Info, instGuidToHierName);

				DWRMgr.EndGroupingDataSets();
            }
            else
            {
            	OnModelChanged(EventArgs.Empty);
				PublishErrors();
            }
		}

		/// <summary>
		/// Renames an instance key in all four stored clock groups and writes the data back only
		/// when something changed, passing an empty name map.
		/// </summary>
		public override bool UpdateInstGuidKey(String oldInstGuidPath, String newInstGuidPath)
		{
			CyDictionary<String, CyResourceEntry> v2Info = GetClockInfo();

			bool changed = UpdateKey_v2(v2Info, oldInstGuidPath, newInstGuidPath);

			if (changed)
				SetDataInDWRMgr(v2Info, new Dictionary<String, String>());

			return changed;
		}

		private bool UpdateKey_v2(CyDictionary<String, CyResourceEntry> v2Info, String oldInstGuidPath, String newInstGuidPath)
		{
			bool changed = false;

			// The non-short-circuiting |= makes sure all four groups are updated even after one
			// reports a change.
			changed |= _updateSubDict(v2Info, "DesigneWideClks", oldInstGuidPath, newInstGuidPath);
			changed |= _updateSubDict(v2Info, "LocalClks", oldInstGuidPath, newInstGuidPath);
			changed |= _updateSubDict(v2Info, "SourceClks", oldInstGuidPath, newInstGuidPath);
			changed |= _updateSubDict(v2Info, "SystemClks", oldInstGuidPath, newInstGuidPath);

			return changed;
		}

		/// <summary>
		/// A missing group, or one whose value is not a dictionary, reports no change.
		/// </summary>
		private bool _updateSubDict(CyDictionary<String, CyResourceEntry> data, String key, String oldInstGuidPath, String newInstGuidPath)
		{
			if (data.ContainsKey(key) && data[key].IsType<CyDictionary<String, CyResourceEntry>>())
			{
				CyDictionary<String, CyResourceEntry> subData = data[key].GetValueAs<CyDictionary<String, CyResourceEntry>>();
				return UpdateKey(subData, oldInstGuidPath, newInstGuidPath);
			}

			return false;
		}

		private void LoadInfoFromDWR()
        {
			// With no manager or no stored entry, an empty dictionary stands in, so every clock
			// created below takes its defaults.
			CyDictionary<String, CyResourceEntry> v2Info = null;
            CyResourceEntry dwrEntry;
            if (DWRMgr != null && DWRMgr.TryGetAssociatedData(CyResourceDWRKey.UnifiedClocks, out dwrEntry))
			{
                v2Info = dwrEntry.GetValueAs<CyDictionary<String, CyResourceEntry>>();
            }

			v2Info = v2Info ?? new CyDictionary<String, CyResourceEntry>();
			// Load the model cache with saved clock info

			FlushNonLocalClocks();

            // The version stored under "ClockSolver" wins. Otherwise non-empty data is treated as
            // v1 and empty data as v2. Example: data holding only "SystemClks" has Count 1 and
            // loads as CLOCK_SOLVER_V1. A non-numeric stored value makes int.Parse throw.
            m_clockSolverVersion = v2Info.TryGetValue("ClockSolver", out dwrEntry)
                                    ? int.Parse(dwrEntry.GetValueAs<String>())
                                    : v2Info.Count > 0 ? CLOCK_SOLVER_V1 : CLOCK_SOLVER_V2;

            // Load Clocks From DWR
            LoadClocks(v2Info, "DesigneWideClks", GetUninitializedDesignWideClocks);
            // Source-only clocks are created from their stored keys, then stored local settings
            // are applied to the local clocks already built from the design.
            LoadClocks(v2Info, "SourceClks", GetUninitializedSourceClocks);
			LoadClocks(v2Info, "LocalClks", GetLocalClocks);
			LoadClocks(v2Info, "SystemClks", GetUninitializedSystemClocks);
		    // The boost clock is read from the same design-wide group but in its own pass, because
		    // GetUninitializedDesignWideClocks skips its id and it exists only when the system
		    // model needs it.
		    LoadClocks(v2Info, "DesigneWideClks", GetUninitializedBoostClock);

			// Finally drops source-only clocks that no enabled clock uses.
			PurgeUnusedSourceOnlyClocks(String.Empty);
		}

		/// <summary>
		/// Lazily yields one empty clock per stored design-wide id, based on the stored derive
		/// type. IMO-derived entries and derive types not listed produce nothing, and LoadClocks
		/// initialises each yielded clock from its entry.
		/// </summary>
		private IEnumerable<CyP35ClockInfo> GetUninitializedDesignWideClocks(CyDictionary<String, CyResourceEntry> designWideClockEntries)
		{
			foreach (String clkID in designWideClockEntries.Keys)
			{
			    if (clkID == BoostClockId) continue;

			    CyClockDeriveType deriveType = CyP35ClockInfo.LookupDeriveType(designWideClockEntries[clkID].GetValueAs<CyDictionary<String, CyResourceEntry>>());
				switch (deriveType)
				{
					case CyClockDeriveType.IMO:
						continue;

					case CyClockDeriveType.DIGITAL_SIGNAL_FREQUENCY:
					case CyClockDeriveType.DIRECT:
						yield return new CyClockInfoNamedSource(clkID, CyClockScope.DESIGN_WIDE_CLOCK);
						break;

					case CyClockDeriveType.AUTO:
						yield return new CyClockInfoAuto(clkID, CyClockScope.DESIGN_WIDE_CLOCK);
						break;
				}
			}
		}

		private IEnumerable<CyP35ClockInfo> GetUninitializedSourceClocks(CyDictionary<String, CyResourceEntry> sourceClockEntries)
		{
			foreach (String clkID in sourceClockEntries.Keys)
			{
				yield return new CyClockInfoSourceOnly(clkID);
			}
		}

		/// <summary>
		/// Ignores its argument and yields the local clocks already in the model. Because they are
		/// present, LoadClocks adds nothing while this iterator is walking m_clocks.
		/// </summary>
		private IEnumerable<CyP35ClockInfo> GetLocalClocks(CyDictionary<String, CyResourceEntry> localClockEntries)
		{
			foreach (CyP35ClockInfo clock in m_clocks.Values)
			{
				if (clock.Scope == CyClockScope.LOCAL_CLOCK)
					yield return clock;
			}
		}
		/// <summary>
		/// Yields at most one boost clock, and only while the system model has its boost clock on.
		/// </summary>
		private IEnumerable<CyP35ClockInfo> GetUninitializedBoostClock(CyDictionary<String, CyResourceEntry> designWideClockEntry)
		{
		    if (NeedVddaBoostClk())
			{
				yield return new CyClockInfoScBoostClk(VddaPumpClkStartOnReset);
			}
		}

		private void LoadClocks(CyDictionary<String, CyResourceEntry> dwrEntry, string clockTypeKey, Func<CyDictionary<String, CyResourceEntry>, IEnumerable<CyP35ClockInfo>> clockProvider)
		{
			CyDictionary<String, CyResourceEntry> designWideClocks;
			CyResourceEntry clockTypeDict;

            // A missing group is treated as empty, so each provided clock falls back to
            // ResetToDefaults.
            if (!dwrEntry.TryGetValue(clockTypeKey, out clockTypeDict))
		    {
                designWideClocks = new CyDictionary<string, CyResourceEntry>();
		    }
		    else
		    {
                designWideClocks = dwrEntry[clockTypeKey].GetValueAs<CyDictionary<String, CyResourceEntry>>();
            }

            // populate clocks in the model
            foreach (CyP35ClockInfo clk in clockProvider(designWideClocks))
            {
                InitializeClockFromDWR(clk, designWideClocks);
                // A clock whose id is already in the model is initialised but not added, so the
                // existing instance stays in use.
                if (!m_clocks.ContainsKey(clk.Id))
                {
                    pvt_AddClock(clk);
                }
            }
		}
                
		/// <summary>
		/// Stored data is fixed up before it is applied. An id with no stored entry gets its
		/// defaults instead.
		/// </summary>
		private void InitializeClockFromDWR(CyP35ClockInfo clk, CyDictionary<String, CyResourceEntry> clkEntries)
		{
		    CyResourceEntry storedEntry;
			if (clkEntries.TryGetValue(clk.Id, out storedEntry))
			{
				CyDictionary<String, CyResourceEntry> clockData = storedEntry.GetValueAs<CyDictionary<String, CyResourceEntry>>();
				clk.FixupDWRDataBeforeLoading(this, clockData);
				clk.InitializeFromConfigDict(clockData);
			}
			else
			{
				// can't find it in DWR so set it to default value.
				clk.ResetToDefaults();
			}
		}

		/// <summary>
		/// Same two-pass removal as FlushLocalClocks, but keeps only the local clocks.
		/// </summary>
		protected void FlushNonLocalClocks()
		{
			List<String> clksToFlush = new List<String>();

			foreach (CyP35ClockInfo clk in Clocks)
			{
				if (clk.Scope != CyClockScope.LOCAL_CLOCK)
				{
					clksToFlush.Add(clk.Id);
				}
			}

			foreach (String clkToFlush in clksToFlush)
			{
				pvt_RemoveClock(clkToFlush);
			}
		}

		/// <summary>
		/// Rewrites copy-paste instance keys in the current clock data and pushes it only if a key
		/// changed. It then removes any leftover DesignWideClocks data before the base fixup runs.
		/// </summary>
		public override void PerformDataFixup(ICyDWRDataFixup dataFixup)
		{
			CyDictionary<String, CyResourceEntry> v2Info = GetClockInfo();

			if (FixupData(v2Info))
				dataFixup.FixupAssociatedData(this.ResourceType, CyResourceDWRKey.UnifiedClocks, v2Info);

            CyDictionary<String, CyResourceEntry> clockInfo;
            if (DWRMgr.TryGetAssociatedData(CyResourceDWRKey.DesignWideClocks, out clockInfo))
                dataFixup.RemoveAssociatedData(this.ResourceType, CyResourceDWRKey.DesignWideClocks);

			base.PerformDataFixup(dataFixup);
		}

		/// <summary>
		/// Uses |= without short-circuit so all four groups are fixed up. GetClockInfo has already
		/// created each group, so the lookups below find them.
		/// </summary>
		private bool FixupData(CyDictionary<String, CyResourceEntry> v2Info)
		{
			bool changed = false;

			changed |= _fixupSubDict(v2Info, "DesigneWideClks");
			changed |= _fixupSubDict(v2Info, "LocalClks");
			changed |= _fixupSubDict(v2Info, "SourceClks");
			changed |= _fixupSubDict(v2Info, "SystemClks");

			return changed;
		}

		/// <summary>
		/// The keys are snapshotted because UpdateKey changes the dictionary during the loop. Keys
		/// that GetCopyPasteFixedUpInstPath returns unchanged are left alone.
		/// </summary>
		private bool _fixupDict(CyDictionary<String, CyResourceEntry> data, params String[] keysToExclude)
		{
			List<String> badKeys = new List<String>(keysToExclude);
			List<String> keys = new List<String>(data.Keys);

			bool changed = false;

			foreach (String key in keys)
			{
				if (!badKeys.Contains(key))
				{
					String fixedKey = CyInst.GetCopyPasteFixedUpInstPath(key);
					if (fixedKey != key)
					{
						changed = true;
						UpdateKey(data, key, fixedKey);
					}
				}
			}

			return changed;
		}

		private bool _fixupSubDict(CyDictionary<String, CyResourceEntry> data, String key)
		{
			bool changed = false;

			if (data[key].IsType<CyDictionary<String, CyResourceEntry>>())
			{
				CyDictionary<String, CyResourceEntry> subData = data[key].GetValueAs<CyDictionary<String, CyResourceEntry>>();
				changed |= _fixupDict(subData);
			}

			return changed;
		}

		/// <summary>
		/// Serialises the whole model into stored data, together with the current instance guid to
		/// hierarchical name map.
		/// </summary>
		public override void PublishDwrClockInfo()
		{
			CyDictionary<String, CyResourceEntry> v2Info = GetClockInfo();
			Dictionary<String, String> instGuidsToHierNames = GetAllInstGuidsToHierNames();

			SetDataInDWRMgr(v2Info, instGuidsToHierNames);
		}

		private void RemoveDesignWideClkAndPublishClockInfo(String clkID)
		{
			CyDictionary<String, CyResourceEntry> v2Info = RemoveDesignWideClkAndGetClockInfo(clkID);
			Dictionary<String, String> instGuidsToHierNames = GetAllInstGuidsToHierNames();

			SetDataInDWRMgr(v2Info, instGuidsToHierNames);
		}

		/// <summary>
		/// The entry is deleted from the stored design-wide group first, because
		/// UpdateAndGetClockInfo only adds or overwrites entries for clocks still in the model and
		/// never deletes one.
		/// </summary>
		private CyDictionary<String, CyResourceEntry> RemoveDesignWideClkAndGetClockInfo(String clkID)
		{
			CyDictionary<String, CyResourceEntry> dwrEntry = (DWRMgr != null) ? GetStoredData(CyResourceDWRKey.UnifiedClocks) : new CyDictionary<String, CyResourceEntry>();
			CyDictionary<String, CyResourceEntry> designWideClksDict = GetStoredClockDictAndAddToEntry(dwrEntry, "DesigneWideClks");
			designWideClksDict.Remove(clkID);

			return UpdateAndGetClockInfo(dwrEntry);
		}

		private CyDictionary<String, CyResourceEntry> GetClockInfo()
		{
			CyDictionary<String, CyResourceEntry> dwrEntry = (DWRMgr != null) ? GetStoredData(CyResourceDWRKey.UnifiedClocks) : new CyDictionary<String, CyResourceEntry>();
			
			return UpdateAndGetClockInfo(dwrEntry);
		}

		/// <summary>
		/// Starts from the stored data so that entries for clocks absent from the model are kept,
		/// then makes sure all four groups and the "ClockSolver" entry exist.
		/// </summary>
		private CyDictionary<String, CyResourceEntry> UpdateAndGetClockInfo(CyDictionary<String, CyResourceEntry> dwrEntry)
		{
			// make sure that the dwr entry has the sub dictionaries that contain the newly created stuff.
			CyDictionary<String, CyResourceEntry> localClockDictStored = GetStoredClockDictAndAddToEntry(dwrEntry, "LocalClks");
			CyDictionary<String, CyResourceEntry> designWideClockDictStored = GetStoredClockDictAndAddToEntry(dwrEntry, "DesigneWideClks");
			CyDictionary<String, CyResourceEntry> sourceClockDictStored = GetStoredClockDictAndAddToEntry(dwrEntry, "SourceClks");
			CyDictionary<String, CyResourceEntry> systemClockDictStored = GetStoredClockDictAndAddToEntry(dwrEntry, "SystemClks");

		    CyResourceEntry resourceEntry;
		    if (!dwrEntry.TryGetValue("ClockSolver", out resourceEntry))
		    {
                dwrEntry.Add("ClockSolver", new CyResourceEntry(m_clockSolverVersion.ToString()));
		    }
            else
		    {
                resourceEntry.SetValue(m_clockSolverVersion.ToString());
		    }


			// put the clocks into the appropriate spaces
			foreach (CyP35ClockInfo clock in Clocks)
			{
				// The last-known source name is refreshed before serialising, so the stored name
				// follows a renamed source.
				clock.UpdateSourceClockName(this);
				CyDictionary<String, CyResourceEntry> store;
				switch (clock.Scope)
				{
					case CyClockScope.SYSTEM_CLOCK:
						store = GetStoredClockDictAndAddToEntry(systemClockDictStored, clock.Id);
						break;
					case CyClockScope.DESIGN_WIDE_CLOCK:
						store = GetStoredClockDictAndAddToEntry(designWideClockDictStored, clock.Id);
						break;
					case CyClockScope.LOCAL_CLOCK:
						store = GetStoredClockDictAndAddToEntry(localClockDictStored, clock.Id);
						break;
					case CyClockScope.SOURCE_ONLY_CLOCK:
						store = GetStoredClockDictAndAddToEntry(sourceClockDictStored, clock.Id);
						break;
					// Unassigned clocks, and any scope not listed, are never written to stored
					// data.
					case CyClockScope.UNASSIGNED_CLOCK:
						continue;

					default: continue;
				}

				clock.PopulateConfigDict(store);
			}

			return dwrEntry;
		}

		/// <summary>
		/// Get-or-create. A missing key gets a new empty dictionary that is added to the entry, so
		/// writes through the returned dictionary land in the entry.
		/// </summary>
		protected CyDictionary<String, CyResourceEntry> GetStoredClockDictAndAddToEntry(CyDictionary<String, CyResourceEntry> entry, String key)
		{
			CyResourceEntry dwrEntry;
			if (!entry.TryGetValue(key, out dwrEntry))
			{
				dwrEntry = new CyResourceEntry(new CyDictionary<String, CyResourceEntry>());
				entry.Add(key, dwrEntry);
			}

			return dwrEntry.GetValueAs<CyDictionary<String, CyResourceEntry>>();
		}
		#endregion

		/// <summary>
		/// Only local and design-wide clocks can be divided, and then only when they are not direct
		/// aliases. Other scopes, including source-only, answer false.
		/// </summary>
		public bool GetClockIsDividedClock(String clkID)
		{
			switch (m_clocks[clkID].Scope)
			{
				case CyClockScope.LOCAL_CLOCK:
				case CyClockScope.DESIGN_WIDE_CLOCK:
					return !GetClockIsDirectConnect(clkID);

				case CyClockScope.SYSTEM_CLOCK:
				case CyClockScope.UNASSIGNED_CLOCK:
				default:
					return false;
			}
		}

		internal CyClockDomainInfo GetClockSolvedDomainInfo(String clkID)
		{
			return m_clocks[clkID].SolvedDomainInfo;
		}
		
		/// <summary>
		/// The domain is user-configurable only when the solved result is flexible and the clock is
		/// not a direct alias, which inherits its source's domain.
		/// </summary>
		internal bool CanConfigureDomain(String clkID)
		{
            CyClockDomainInfo info = GetClockSolvedDomainInfo(clkID);
            bool retVal = info != null && info.DomainCanBeEither && !GetClockIsDirectConnect(clkID);

			return retVal;
		}

        public bool CanConfigurePlacementFor(String clkID)
        {
            return m_clocks[clkID].CanConfigurePlacement;
		}

        /// <summary>
        /// Answers Auto for any clock the fitter did not report.
        /// </summary>
        public CyClockPlacement GetActualClockPlacement(String clkID)
        {
            CyClockPlacement retVal;
            if (m_fitterResults.TryGetValue(clkID, out retVal))
            {
                return retVal;
            }

            return CyClockPlacement.Auto;
        }

		public String GetSourceClockName(String clkID)
		{
			return m_clocks[clkID].SrcClkName;
		}

	    public String GetIDForLocalClock(String localClkName)
	    {
	        String retVal = m_localNameIdMap[localClkName];
            if (m_localNameIdMap.TryGetValue(localClkName, out retVal))
            {
                pvt_GetClockById(retVal);
                return retVal;
            }
	        return "";
	    }
		
		public override bool GetClockIsToleranceUsed(String clkID)
		{
			return m_clocks[clkID].IsToleranceUsed;
		}

		/// <summary>
		/// The order matters: swap the clock in, re-solve so it and its users get results, purge
		/// unused source-only clocks while sparing this one so a freshly configured source survives
		/// with no users yet, then publish so stored data matches the model.
		/// </summary>
		protected void ReplaceClockInModel(CyP35ClockInfo clock)
		{
			pvt_RemoveClock(clock.Id);
			pvt_AddClock(clock);

			SolveClocks();
			PurgeUnusedSourceOnlyClocks(clock.Id);
			PublishDwrClockInfo();
		}

		/// <summary>
		/// Candidates are every source-only clock except clockID. Any enabled clock that uses a
		/// candidate keeps it. A disabled user of a candidate has its solution cleared. Example:
		/// with A enabled on source S and B disabled on source T, S is kept, T is removed and B's
		/// solution is cleared.
		/// </summary>
		private void PurgeUnusedSourceOnlyClocks(String clockID)
		{
			Dictionary<String, CyP35ClockInfo> sourceClocks = new Dictionary<string, CyP35ClockInfo>();

			// find all of the source only clocks.
			foreach (CyP35ClockInfo clk in m_clocks.Values)
			{
				if (!(clk is CyClockInfoSourceOnly) || clk.Id == clockID) 
				    continue;

				sourceClocks.Add(clk.Id, clk);
			}


			// remove the sourceOnlyClocks that are being used.
			foreach (CyP35ClockInfo clk in m_clocks.Values)
			{
				CyP35ClockInfo srcClock;
				if (!sourceClocks.TryGetValue(clk.SrcClkID, out srcClock))
				{
                    continue;
				}

			    if (clk.Enabled)
			    {
			        sourceClocks.Remove(clk.SrcClkID);
			        continue;
			    }

			    clk.ClearSolution(CyClockInfo.CyClkSolutionParts.ALL);
			}

			// remove the unused source clocks.
			foreach (String id in sourceClocks.Keys)
			{
				// Each removed clock is also deleted from the stored "SourceClks" group, and the
				// whole clock data is republished for it.
				pvt_RemoveClock(id);
                if (DWRMgr != null)
                {
                    CyDictionary<String, CyResourceEntry> dwrEntry = GetStoredData(CyResourceDWRKey.UnifiedClocks);
                    CyDictionary<String, CyResourceEntry> sourceClksDict = GetStoredClockDictAndAddToEntry(dwrEntry, "SourceClks");
                    sourceClksDict.Remove(id);

                    Dictionary<String, String> instGuidsToHierNames = GetAllInstGuidsToHierNames();

                    SetDataInDWRMgr(dwrEntry, instGuidsToHierNames);
                }
			}
		}
		
		/// <summary>
		/// The boost clock id is built as a boost clock and every other id as an auto clock. The
		/// result is always Ok.
		/// </summary>
		public CyErr ConfigureDesignWideAutoClock(
			String clkID, String name, 
			double freq, byte unit,
			double plusToerancePercent, double minusTolerancePercent, bool checkTolerance,
			bool syncWithBusClk, bool startOnReset
		)
		{
			CyP35ClockInfo newInfo = (clkID == BoostClockId)
                ? new CyClockInfoScBoostClk(clkID, name, name, CyClockScope.DESIGN_WIDE_CLOCK, freq, unit)
                : new CyClockInfoAuto(clkID, name, name, CyClockScope.DESIGN_WIDE_CLOCK, freq, unit);
			newInfo.PlusTolerancePercent = plusToerancePercent;
			newInfo.MinusTolerancePercent = minusTolerancePercent;
			newInfo.CheckTolerance = checkTolerance;
			newInfo.SyncWithMasterClk = syncWithBusClk;
			newInfo.StartOnReset = startOnReset;

			ReplaceClockInModel(newInfo);
			return CyErr.Ok;
		}

		public CyErr ConfigureDesignWideNamedClock(
			String clkID, String name, String srcClkID, String lastKnownSrcClkName, 
			bool useFreq, double freq, byte unit, 
			uint divider, 
			double plusToerancePercent, double minusTolerancePercent, bool checkTolerance,
			bool syncWithBusClk, bool startOnReset
		)
		{

			// useFreq picks the digital-signal-frequency derive type over direct, and the
			// frequency is passed on as a period. Always returns Ok.
			CyP35ClockInfo newInfo = new CyClockInfoNamedSource(clkID, name, name, CyClockScope.DESIGN_WIDE_CLOCK, 
				useFreq ? CyClockDeriveType.DIGITAL_SIGNAL_FREQUENCY : CyClockDeriveType.DIRECT, 
				srcClkID, lastKnownSrcClkName, CyFrequency.FreqToPeriod(freq, unit), divider, false);
			newInfo.PlusTolerancePercent = plusToerancePercent;
			newInfo.MinusTolerancePercent = minusTolerancePercent;
			newInfo.CheckTolerance = checkTolerance;
			newInfo.SyncWithMasterClk = syncWithBusClk;
			newInfo.StartOnReset = startOnReset;

			ReplaceClockInModel(newInfo);
			return CyErr.Ok;
		}

		public CyErr ConfigureSourceOnlyClock(String clkID, String gdeName, String netlistName)
		{
			ReplaceClockInModel(new CyClockInfoSourceOnly(clkID, gdeName, netlistName));
			return CyErr.Ok;
		}

		/// <summary>
		/// Source-only clock with a known frequency. Its accuracy percentages are set before it
		/// replaces the previous one.
		/// </summary>
		public CyErr ConfigureSourceOnlyClock(
			String clkID, String gdeName, String netlistName,
			double freq, byte unit,
			double plusAccuracyPercent, double minusAccuracyPercent
		)
		{
			CyClockInfoSourceOnly newInfo = new CyClockInfoSourceOnly(clkID, gdeName, netlistName, freq, unit);
			newInfo.PlusAccuracyPercent = plusAccuracyPercent;
			newInfo.MinusAccuracyPercent = minusAccuracyPercent;


			ReplaceClockInModel(newInfo);
			return CyErr.Ok;
		}

		/// <summary>
		/// Dispatches on IsAuto. The auto branch ignores the source, divider and UseFreq fields.
		/// </summary>
		public CyErr ConfigureDesignWideClock(DralaLixWideClockEditorResultInfo info)
		{
			CyErr err;
			if (info.IsAuto)
			{
				err = ConfigureDesignWideAutoClock(
					info.ClkID, info.ClkName,
					info.ClkFreq.FreqValue, info.ClkFreq.Unit,
					info.PlusTolerance, info.MinusTolerance, info.CheckTolerance,
					info.SyncWithMaster, info.StartOnReset
				);
			}
			else
			{
				err = ConfigureDesignWideNamedClock(
					info.ClkID, info.ClkName, info.SrcID, info.SrcName,
					info.UseFreq,
					info.ClkFreq.FreqValue,
					info.ClkFreq.Unit,
					info.Divider,
					info.PlusTolerance, info.MinusTolerance, info.CheckTolerance,
					info.SyncWithMaster, info.StartOnReset
				);
			}

			return err;
		}

		/// <summary>
		/// Placement does not change the solution, so it is only published, not re-solved.
		/// </summary>
		public void SetDesiredClockPlacement(String clkID, CyClockPlacement placement)
		{
			m_clocks[clkID].Placement = placement;
			PublishDwrClockInfo();
		}

		/// <summary>
		/// Re-solves so domain-dependent results and checks update, then publishes.
		/// </summary>
		public void SetClockDomain(String clkID, CyClockDomains domain)
		{
			m_clocks[clkID].SetSolvedDomain(domain);
			SolveClocks();
			PublishDwrClockInfo();
		}

		#region Clock Management
		/// <summary>
		/// Live view of m_clocks. Callers that add or remove clocks while enumerating it must
		/// snapshot first, as the flush methods do.
		/// </summary>
		internal IEnumerable<CyP35ClockInfo> Clocks
		{ get { return m_clocks.Values; } }

		internal int ClockCount
		{ get { return m_clocks.Count; } }

		/// <summary>
		/// Returns null for an unknown id rather than throwing.
		/// </summary>
		internal CyP35ClockInfo pvt_GetClockById(String clkID)
		{
		    CyP35ClockInfo retVal;
		    if (m_clocks.TryGetValue(clkID, out retVal))
		    {
                return retVal;
            }
            
		    return null;
		    
		}

		/// <summary>
		/// Keyed by the clock's Id, which is what every other lookup in this class uses.
		/// </summary>
		internal void pvt_AddClock(CyP35ClockInfo clk)
		{
			m_clocks.Add(clk.Id, clk);
		}

        public void pvt_RemoveClock(String clkID)
		{
			m_clocks.Remove(clkID);
		}

        public void pvt_ClearClocks()
		{
			m_clocks.Clear();
		}

		#endregion

		#region Design Info

		/// <summary>
		/// Zero speed, meaning no device, is reported as UndefinedFreq.
		/// </summary>
		public CyFrequency MaxCPUSeed
		{
			get
			{
				if (m_deviceMaxCPUSpeedInMhz == 0)
				{
					return CyFrequency.UndefinedFreq;
				}
				else
				{
					return new CyFrequency(m_deviceMaxCPUSpeedInMhz, CyFrequency.MHZ);	
				}
			}
		}
		#endregion

		#region USB

		public bool USBSupported
		{
			get { return m_usbSupported; }
			private set { m_usbSupported = value; }
		}

		/// <summary>
		/// Re-solves only when the value actually changes, so repeated design reloads with the same
		/// USB use cost no extra solve.
		/// </summary>
		public bool USBUsedInDesign
		{
			get { return m_usbUsedInDesign; }

			private set
			{
				if (m_usbUsedInDesign != value)
				{
					m_usbUsedInDesign = value;

					OnUSBUsedInDesignChanged();
				}
			}
		}

		protected void OnUSBUsedInDesignChanged()
		{
			SolveClocks();
		}

		/// <summary>
		/// Builds a new USB clock from the chosen source and divider flags, then swaps it in.
		/// </summary>
		public void ConfigureUSB_CLK(String srcID, String srcName, bool useDivider, bool imox2, bool enabled)
		{
			CyP35ClockInfo newInfo = new CyClockInfoUSB(srcID, srcName, useDivider, imox2);
			newInfo.Enabled = enabled;
			ReplaceClockInModel(newInfo);
		}

		/// <summary>
		/// Needs the USB clock in the model, which GetUninitializedSystemClocks adds only when
		/// USBSupported is true.
		/// </summary>
		public bool USBIMOx2
		{ get { CyClockInfoUSB info = (CyClockInfoUSB)pvt_GetClockById(USB_ID); return info.IMOx2; } }

		public bool USBUsingDivider
		{ get { CyClockInfoUSB info = (CyClockInfoUSB)pvt_GetClockById(USB_ID); return info.UsingDivider; } }

		#endregion

        #region IMO

        /// <summary>
        /// When the doubler is in use, the IMO is rebuilt from its current oscillator, or from its
        /// source when the oscillator is NOT_USED, with useDoubler false, so the doubler is off
        /// afterwards. Navigation to the editor happens only when a framework exists.
        /// </summary>
        public override void HandleProjectFullyLoaded()
        {
            // If the model used the IMO Doubler - we need to do three things...
            // - Switch back to the same IMO settings on startup
            // - Notify the user that the Doubler has been enabled for this session only
            // - Navigate the user to the clock editor

            if (IMO_UseDoubler)
            {
                if (Framework != null)
                {
                    CyDocLoc locator = DWRMgr.CreateDocLoc(ResourceLocalizedName, String.Empty, String.Empty);
                    List<CyDocLoc> results = new List<CyDocLoc>();
                    results.Add(locator);

					Framework.DocLocMgr.HandleDocLocs(results, true, true, (doc, fileLocs) => doc.GoToLocs(fileLocs));
                }

                if (IMO_Oscillator != CyIMOOscillator.NOT_USED)
                {
                    ConfigureIMO(IMO_Oscillator, false);
                }
                else
                {
                    CyClockInfoIMO model = (CyClockInfoIMO)pvt_GetClockById(IMO_ID);
                    ConfigureIMO(model.SrcClkID, model.SrcClkName, false);
                }

                pft.IMODoublerUsed(CyApp.CurrentMsgMgr);
            }

            base.HandleProjectFullyLoaded();
        }

		public void ConfigureIMO(CyIMOOscillator osc, bool useDoubler)
		{
		    // The IMO has to be configured to a fixed value because it is used to calculate
		    // various settings.

		    ReplaceClockInModel(new CyClockInfoIMO(osc, useDoubler));
		}

        public void ConfigureIMO(String srcClkId, String lastKnownSrcClkName, bool useDoubler)
        {
            // The IMO has to be configured to a fixed value because it is used to calculate
            // various settings.

            ReplaceClockInModel(new CyClockInfoIMO(srcClkId, lastKnownSrcClkName, useDoubler));
        }

		public bool IMO_UseDoubler
		{ get { CyClockInfoIMO info = (CyClockInfoIMO)pvt_GetClockById(IMO_ID); return info.UseDoubler; } }
		public CyIMOOscillator IMO_Oscillator
		{ get { CyClockInfoIMO info = (CyClockInfoIMO)pvt_GetClockById(IMO_ID); return info.Oscillator; } }

		/// <summary>
		/// The IMO clock computes the accuracy for the given oscillator.
		/// </summary>
		public double IMO_PlusAccuracyPercent(CyIMOOscillator osc)
		{
			CyClockInfoIMO clock = (CyClockInfoIMO)pvt_GetClockById(IMO_ID);
			return clock.CalcPlusAccuracyPercent(this, osc);
		}
		/// <summary>
		/// The minus accuracy is the same value as the plus accuracy.
		/// </summary>
		public double IMO_MinusAccuracyPercent(CyIMOOscillator osc)
		{
			return IMO_PlusAccuracyPercent(osc);
		}

        /// <summary>
        /// Maps each oscillator setting to its MHz value with the given accuracy. NOT_USED and any
        /// value not listed give UndefinedFreq. Example: IMO_24MHZ with accuracy 1 yields 24 MHz at
        /// accuracy 1.
        /// </summary>
        internal static CyFrequency GetFrequencyFrom(CyIMOOscillator osc, double accuracy)
		{
			switch (osc)
			{
				case CyIMOOscillator.IMO_3MHZ: 
					return new CyFrequency(3, CyFrequency.MHZ, accuracy);

				case CyIMOOscillator.IMO_6MHZ:
					return new CyFrequency(6, CyFrequency.MHZ, accuracy);

				case CyIMOOscillator.IMO_12MHZ:
					return new CyFrequency(12, CyFrequency.MHZ, accuracy);

				case CyIMOOscillator.IMO_24MHZ:
					return new CyFrequency(24, CyFrequency.MHZ, accuracy);

				case CyIMOOscillator.IMO_48MHZ:
					return new CyFrequency(48, CyFrequency.MHZ, accuracy);

				case CyIMOOscillator.IMO_62MHZ:
					return new CyFrequency(62.6, CyFrequency.MHZ, accuracy);

				case CyIMOOscillator.IMO_72MHZ:
					return new CyFrequency(72, CyFrequency.MHZ, accuracy);

				case CyIMOOscillator.IMO_74MHZ:
					return new CyFrequency(74.7, CyFrequency.MHZ, accuracy);

				case CyIMOOscillator.IMO_92MHZ:
					return new CyFrequency(92, CyFrequency.MHZ, accuracy);

				case CyIMOOscillator.NOT_USED: 
					return CyFrequency.UndefinedFreq;
			}

			return CyFrequency.UndefinedFreq;
		}

         public static CyFrequency GetFrequencyFrom(CyIMOOscillator osc)
         {
             return GetFrequencyFrom(osc, 0);
         }

		/// <summary>
		/// Combines the oscillator's frequency with the accuracy the current IMO clock computes for
		/// it.
		/// </summary>
		public CyFrequency CreateFrequency(CyIMOOscillator osc)
		{
			return GetFrequencyFrom(osc, this.IMO_PlusAccuracyPercent(osc));
		}

        #endregion

        #region PLL

        /// <summary>
        /// The enabled flag is set before the swap, so the re-solve sees it.
        /// </summary>
        public void ConfigurePLL(bool enabled, String srcClkId, String lastKnownSrcClkName, double desiredFreq, byte desiredUnit)
		{
			CyClockInfoPLL info = new CyClockInfoPLL(srcClkId, lastKnownSrcClkName, desiredFreq, desiredUnit);
			info.Enabled = enabled;
			ReplaceClockInModel(info);
		}

		public uint PLL_Q
		{
			get
			{
				CyClockInfoPLL clock = (CyClockInfoPLL)pvt_GetClockById(PLL_ID);
				return clock.Q;
			}
		}

		public uint PLL_P
		{
			get
			{
				CyClockInfoPLL clock = (CyClockInfoPLL)pvt_GetClockById(PLL_ID);
				return clock.P;
			}
		}

		#endregion

		#region ILO

		/// <summary>
		/// Builds a new ILO with the chosen oscillator and output taps. The enabled flag is set
		/// before the swap.
		/// </summary>
		public void ConfigureILO(bool isEnabled, CyILOOscillator osc, bool enable1k, bool enable33k, bool enable100k)
		{
			CyClockInfoILO clkToRemove = (CyClockInfoILO)pvt_GetClockById(ILO_ID);
			CyClockInfoILO info = new CyClockInfoILO(osc, enable1k, enable33k, enable100k);
			info.Enabled = isEnabled;
			ReplaceClockInModel(info);
		}

		public CyILOOscillator ILO_Oscillator
		{
			get
			{
				CyClockInfoILO clock = (CyClockInfoILO)pvt_GetClockById(ILO_ID);
				return clock.Oscillator;
			}
		}

		public bool ILO_1kHzEnabled
		{
			get
			{
				CyClockInfoILO clock = (CyClockInfoILO)pvt_GetClockById(ILO_ID);
				return clock.Enabled_1kHz;
			}
		}

		public bool ILO_33kHzEnabled
		{
			get
			{
				CyClockInfoILO clock = (CyClockInfoILO)pvt_GetClockById(ILO_ID);
				return clock.Enabled_33kHz;
			}
		}

		public bool ILO_100kHzEnabled
		{
			get
			{
				CyClockInfoILO clock = (CyClockInfoILO)pvt_GetClockById(ILO_ID);
				return clock.Enabled_100kHz;
			}
		}

		#endregion

		#region XTAL
		public ICyXTALQuery GetXtalQuery()
		{
			ICyXTALQuery info = pvt_GetClockById(XTAL_ID) as ICyXTALQuery;
			return info;
		}

		/// <summary>
		/// Returns a copy, so edits to it do not touch the model until SetXtalInModel swaps it in.
		/// </summary>
		internal CyClockInfoXTAL GetXtalInfoCopy()
		{
			CyClockInfoXTAL retVal = (pvt_GetClockById(XTAL_ID) as CyClockInfoXTAL);
			return new CyClockInfoXTAL(retVal);
		}

		internal void SetXtalInModel(CyClockInfoXTAL xtalEditor)
		{
			ReplaceClockInModel(xtalEditor);
		}

		#endregion

		#region xtal_32Khz

        public double XTAL32CrystalPlusAccuracyPercent
        {
            get
            {
                CyClockInfoXTAL_32KHZ clock = (CyClockInfoXTAL_32KHZ)pvt_GetClockById(XTAL_32KHZ_ID);
                return clock.CrystalPlusAccuracyPercent;
            }
        }

        public double XTAL32CrystalMinusAccuracyPercent
        {
            get
            {
                CyClockInfoXTAL_32KHZ clock = (CyClockInfoXTAL_32KHZ)pvt_GetClockById(XTAL_32KHZ_ID);
                return clock.CrystalMinusAccuracyPercent;
            }
        }

		public void ConfigureXTAL_32KHZ(bool isEnabled, double crystalMinusAccuracyPercent, double crystalPlusAccuracyPercent)
		{
		    CyClockInfoXTAL_32KHZ info = new CyClockInfoXTAL_32KHZ();
			info.CrystalMinusAccuracyPercent = crystalMinusAccuracyPercent;
			info.CrystalPlusAccuracyPercent = crystalPlusAccuracyPercent;

			info.Enabled = isEnabled;
			ReplaceClockInModel(info);
		}
        /// <summary>
        /// Keeps the crystal accuracies of the current 32 kHz clock. They are read before the swap
        /// replaces it.
        /// </summary>
        public void ConfigureXTAL_32KHZ(bool isEnabled)
        {
	        double crystalMinusAccuracyPercent = XTAL32CrystalMinusAccuracyPercent;
	        double crystalPlusAccuracyPercent = XTAL32CrystalPlusAccuracyPercent;

			CyClockInfoXTAL_32KHZ info = new CyClockInfoXTAL_32KHZ();
			info.CrystalMinusAccuracyPercent = crystalMinusAccuracyPercent;
			info.CrystalPlusAccuracyPercent = crystalPlusAccuracyPercent;

	        info.Enabled = isEnabled;
            ReplaceClockInModel(info);
        }
		#endregion

		#region DIG_SIG

		/// <summary>
		/// Resets the digital-signal clock to a freshly constructed default.
		/// </summary>
		public void ConfigureDIG_SIG()
		{
			ReplaceClockInModel(new CyClockInfoDIG_SIG());
		}

		public String DIG_SIG_InputSignalName
		{ get { CyClockInfoDIG_SIG info = (CyClockInfoDIG_SIG)pvt_GetClockById(DIG_SIG_ID); return info.InputSignalName; } }

		public void ConfigureDIG_SIG(
			bool enabled,
			double desiredFreq,
			byte desiredUnit,
			String inputSigId,
			String inputSigName
		)
        {
            CyClockInfoDIG_SIG info = new CyClockInfoDIG_SIG(desiredFreq, desiredUnit, inputSigId, inputSigName);
			info.Enabled = enabled;
			ReplaceClockInModel(info);
		}

	    #endregion

		#region MASTER_CLOCK
		
		/// <summary>
		/// Frequency-based and divider-based overloads each build a master clock of the matching
		/// kind.
		/// </summary>
		internal void ConfigureMasterClk(String srcClkId, String lastKnownSrcClkName, double desiredFreq, byte freqUnit)
		{
			ReplaceClockInModel(new CyClockInfoMasterClock(srcClkId, lastKnownSrcClkName, desiredFreq, freqUnit));
		}

		internal void ConfigureMasterClk(String srcClkId, String lastKnownSrcClkName, uint divider)
		{
			ReplaceClockInModel(new CyClockInfoMasterClock(srcClkId, lastKnownSrcClkName, divider));
		}

		public bool MasterUsingDivider
		{ get { CyClockInfoMasterClock info = (CyClockInfoMasterClock)pvt_GetClockById(MASTER_CLOCK_ID); return info.UsingDivider; } }


		#endregion

		#region BUS

		/// <summary>
		/// Same pair as the master clock: a target frequency or a fixed divider.
		/// </summary>
		internal void ConfigureBusClk(double desiredFreq, byte freqUnit)
		{
			ReplaceClockInModel(new CyClockInfoBus(desiredFreq, freqUnit));
		}

		internal void ConfigureBusClk(uint divider)
		{
			ReplaceClockInModel(new CyClockInfoBus(divider));
		}

		public bool BusUsingDivider
		{ get { CyClockInfoBus info = (CyClockInfoBus)pvt_GetClockById(BUS_ID); return info.UsingDivider; } }

		#endregion

		/// <summary>
		/// Fixed set of system clocks, yielded lazily. The USB clock is included only when the
		/// device supports USB, which is what the USB accessors rely on.
		/// </summary>
		private IEnumerable<CyP35ClockInfo> GetUninitializedSystemClocks(CyDictionary<String, CyResourceEntry> systemClockEntries)
		{
			yield return new CyClockInfoIMO();
			yield return new CyClockInfoPLL();
			yield return new CyClockInfoILO();
            yield return new CyClockInfoXTAL(CyP35ClockModel.XTAL_LOCK_WAIT_US);
            yield return new CyClockInfoXTAL_32KHZ();
			yield return new CyClockInfoDIG_SIG();
			yield return new CyClockInfoMasterClock();
			yield return new CyClockInfoBus();
			if (USBSupported)
			{
				yield return new CyClockInfoUSB();
			}
		}

		#region DRC
		/// <summary>
		/// The USB and ILO checks mark errors on those clocks, not on the model. The analog and
		/// digital limits each return early, so at most one model-wide error is kept, and name
		/// collisions are checked only when both limits hold.
		/// </summary>
		protected override void CheckDRCs(CyElabInfo info)
		{
			SetDWClockError(CyErr.Ok);
			
			if (USBSupported)
				DRC_USBEnabledWhenNeeded((CyClockInfoUSB)pvt_GetClockById(USB_ID));

			DRC_ILOConfiguredForUSBWhenNeeded((CyClockInfoILO)pvt_GetClockById(ILO_ID));

			if (DRC_AnalogDomainsNotExceeded())			return;
			if (DRC_DigitalDomainsNotExceeded())		return;

			DRC_NameCollisions();
		}

		/// <summary>
		/// Divider limits per domain: 8 digital and 4 analog. Every other domain allows none.
		/// </summary>
		public override int GetMaxDividersByDomain(CyClockDomains domain)
		{
			switch (domain)
			{
				case CyClockDomains.Digital: 
					return 8;
			
				case CyClockDomains.Analog:
					return 4;
			
				case CyClockDomains.Auto:
				case CyClockDomains.AnalogUDB:
				case CyClockDomains.AnalogUDBResClk:
					return 0;

				default: return 0;
			}
		}

		/// <summary>
		/// The digital count includes only local and design-wide clocks that are not direct
		/// aliases. The analog count includes any scope that is not direct and has the Analog
		/// domain. Example: nine divided local digital clocks give 9, which exceeds 8 and fails the
		/// digital DRC.
		/// </summary>
		public override int GetCurrentDividerCountByDomain(CyClockDomains domain)
		{
			switch (domain)
			{
				case CyClockDomains.Digital:
					int digDiv = 0;
					foreach (CyP35ClockInfo clk in Clocks)
					{
						CyClockScope scope = GetClockScope(clk.Id);
						if (scope == CyClockScope.LOCAL_CLOCK || scope == CyClockScope.DESIGN_WIDE_CLOCK)
						{
							if (!GetClockIsDirectConnect(clk.Id) && clk.Domain == CyClockDomains.Digital)
								digDiv++;
						}
					}
					return digDiv;
				
				case CyClockDomains.Analog:
					int analogDiv = 0;
					foreach (CyP35ClockInfo clk in Clocks)
					{
						if (!GetClockIsDirectConnect(clk.Id) && clk.Domain == CyClockDomains.Analog)
							analogDiv++;
					}
					return analogDiv;
				
				case CyClockDomains.Auto:
				case CyClockDomains.AnalogUDB:
				case CyClockDomains.AnalogUDBResClk:
					return 0;
				
				default: return 0;
			}
		}

		private bool DRC_AnalogDomainsNotExceeded()
		{
			int curAnalog =  GetCurrentDividerCountByDomain(CyClockDomains.Analog);
			int maxAnalog =  GetMaxDividersByDomain(CyClockDomains.Analog);
			if (curAnalog > maxAnalog)
			{
				SetDWClockError(new CyErr(String.Format(cyp3fit.DWR_ERROR_TooManyAnalogClocks, maxAnalog, curAnalog)));
				return true;
			}
			return false;
		}

		private bool DRC_DigitalDomainsNotExceeded()
		{
			int curDigital = GetCurrentDividerCountByDomain(CyClockDomains.Digital);
			int maxDigital = GetMaxDividersByDomain(CyClockDomains.Digital);
			if (curDigital > maxDigital)
			{
				SetDWClockError(new CyErr(String.Format(cyp3fit.DWR_ERROR_TooManyDigitalClocks, maxDigital, curDigital)));
				return true;
			}
			return false;
		}

		private bool DRC_USBEnabledWhenNeeded(CyClockInfoUSB usbClk)
		{
			if (USBSupported && USBUsedInDesign && !usbClk.Enabled)
			{
				usbClk.SetError(cyp3fit.DWR_Error_USBClockNotEnabled, CyClockInfo.CyClkSolutionParts.ALL);
				return true;
			}
			return false;
		}

		private bool DRC_ILOConfiguredForUSBWhenNeeded(CyClockInfoILO iloClk)
		{
			if (USBSupported && USBUsedInDesign && iloClk.Oscillator != CyILOOscillator.ILO_100kHz)
			{
				iloClk.SetError(cyp3fit.DWR_Error_ILOConfiguredIncorrectlyForUSB, CyClockInfo.CyClkSolutionParts.PLACEMENT);
				return true;
			}
			return false;
		}

		/// <summary>
		/// API prefixes are compared ignoring case, so two names differing only in case collide.
		/// Only the first collision is reported, with the locations of both clocks.
		/// </summary>
		private bool DRC_NameCollisions()
		{
			Dictionary<String, CyP35ClockInfo> clocksToAssert = new Dictionary<String, CyP35ClockInfo>(StringComparer.OrdinalIgnoreCase);
			foreach (CyP35ClockInfo clk in Clocks)
			{
				String apiMethodName = CyClockInfo.CreateClockAPIPrefix(clk.DisplayName, clk.Scope);
				if (clocksToAssert.ContainsKey(apiMethodName))
				{
					CyErr error = new CyErr(cyp3fit.ClkDRC_NameCollisionFmtString, clk.DisplayName);
					List<CyDocLoc> docLocs = new List<CyDocLoc>();
					docLocs.AddRange(CreateDocLoc(clk, false));
					docLocs.AddRange(CreateDocLoc(clocksToAssert[apiMethodName], false));
					SetDWClockError(error, docLocs);
					return true;
				}
				clocksToAssert.Add(apiMethodName, clk);
			}
			return false;
		}
		#endregion

        /// <summary>
        /// Editor clone without local and design-wide clocks.
        /// </summary>
        protected CyP35ClockModel CloneForEditorInternal()
        {
            return new CyP35ClockModel(this, false);
        }

	    /// <summary>
	    /// Full clone, used by Clone for the solver comparison.
	    /// </summary>
	    protected CyP35ClockModel CloneInternal()
	    {
	        return new CyP35ClockModel(this, true);
	    }

        protected override ICyAutoDwrCategory CreateAutoModel()
	    {
	        return new CyAutoDwrCategoryClockP35(Framework, this);
	    }

	    #region Helpers

        /// <summary>
        /// Counts fixed and preferred domain votes from terminals and clocks, then turns the tally
        /// into one domain result.
        /// </summary>
        private class CyDomainSolverHelper
        {
            private int DigitalCount { get; set; }
            private int AnalogCount { get; set; }
            private int FavorsDigitalCount { get; set; }
            private int FavorsAnalogCount { get; set; }
            public CyDomainSolverHelper()
            {
                DigitalCount = 0;
                AnalogCount = 0;
                FavorsDigitalCount = 0;
                FavorsAnalogCount = 0;
            }

            /// <summary>
            /// Domains other than Analog and Digital add no vote.
            /// </summary>
            public void Update(CyClockDomainInfo domainInfo)
            {
                switch (domainInfo.Domain)
                {
                    case CyClockDomains.Analog:
                        if (domainInfo.DomainCanBeEither)
                            AddFavorsAnalog();
                        else
                            AddAnalogOnly();
                        break;
                    case CyClockDomains.Digital:
                        if (domainInfo.DomainCanBeEither)
                            AddFavorsDigital();
                        else
                            AddDigitalOnly();
                        break;
                }
            }

            public void AddDigitalOnly()
            {
                DigitalCount++;
            }

            public void AddFavorsDigital()
            {
                FavorsDigitalCount++;
            }

            public void AddAnalogOnly()
            {
                AnalogCount++;
            }

            public void AddFavorsAnalog()
            {
                FavorsAnalogCount++;
            }

            /// <summary>
            /// Fixed votes win over preferences, and a digital preference beats an analog one. For
            /// example, one favours-digital vote against three favours-analog votes gives a
            /// flexible Digital result. No votes at all also give flexible Digital. Only fixed
            /// votes on both sides give an error, reported on the Digital domain.
            /// </summary>
            public CyClockDomainInfo Solve(String[] clkNames)
            {
                if (DigitalCount > 0 && AnalogCount == 0)
                    return new CyClockDomainInfo(CyClockDomains.Digital, false, CyErr.Ok);
                if (AnalogCount > 0 && DigitalCount == 0)
                    return new CyClockDomainInfo(CyClockDomains.Analog, false, CyErr.Ok);
                if (FavorsDigitalCount > 0 && AnalogCount == 0 && DigitalCount == 0)
                    return new CyClockDomainInfo(CyClockDomains.Digital, true, CyErr.Ok);
                if (FavorsAnalogCount > 0 && AnalogCount == 0 && DigitalCount == 0)
                    return new CyClockDomainInfo(CyClockDomains.Analog, true, CyErr.Ok);
                if (FavorsDigitalCount == 0 && FavorsAnalogCount == 0 && DigitalCount == 0 && AnalogCount == 0)
                    return new CyClockDomainInfo(CyClockDomains.Digital, true, CyErr.Ok);

                String networkName;

                // With several names, all but the last are comma-joined and the last follows
                // "and": A, B, C becomes "network A, B and C".
                if (clkNames.Length == 1)
                {
                    networkName = clkNames[0];
                }
                else
                {
                    String names = String.Join(", ", clkNames, 0, clkNames.Length - 1);
                    names = names + " and " + clkNames[clkNames.Length - 1];
                    networkName = String.Format("network {0}", names);
                }

                return new CyClockDomainInfo(CyClockDomains.Digital, false, new CyErr(String.Format("Clock {0} drives both digital and analog components.", networkName)));
            }
        }

        #endregion
    }
}
