/*
 * Maps a design's clocks onto UDB components, builds the mapped design and runs the
 * technology-mapping passes. The constructor only stores its inputs, and Init must succeed before
 * Map runs. Init builds the mapped design, the Espresso connection, the caches and the global
 * clock cell. Map then runs the passes in a fixed order, reports the elapsed time and publishes
 * the collected notices. ResolveUDBRoutedClocks traces each UDB component's clock through one
 * shared result dictionary, so a clock used by many components is traced once. The results feed
 * both the component settings and the report.
 */
using math = System.Math;
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
	internal abstract partial class CyPkMapInternal
	{
		/// <summary>
		/// Initialised at declaration, so derived classes never see it as null.
		/// </summary>
		protected System.Collections.Generic.List<CyMapperClockInfo> m_clkInfos = new System.Collections.Generic.List<CyMapperClockInfo>();
		/// <summary>
		/// Collects notices raised during mapping, such as the removed-component notice in Map, and
		/// publishes them together at the end of Map.
		/// </summary>
		private readonly CyStsMsgNoticeSet m_noticeSet = new CyStsMsgNonRetractingNoticeSet(CyFitter.DsFitMsgMgr);

		/// <summary>
		/// Create a logical AND of sigA and sigB, returning an AND macrocell output. AND simplications
		/// are done here - zero constants return as themselves, a one constant returns the other.
		/// </summary>
		/// <param name="baseName">Base name for the cells to be created.</param>
		/// <param name="sigA"></param>
		/// <param name="sigB"></param>
		/// <returns>sigA AND sigB.</returns>
		NorleNo.Common.Db.DeviceDb.Arch.CySignal AndTogether(NorleNo.Common.Db.DeviceDb.Arch.CyName baseName,
		                                                        NorleNo.Common.Db.DeviceDb.Arch.CySignal sigA,
		                                                        NorleNo.Common.Db.DeviceDb.Arch.CySignal sigB)
		{
			// The zero checks come before the one checks, so AND with a zero constant gives zero
			// even when the other input is one. For sigA = 1 and sigB = 0, the second test returns
			// sigB.
			if (sigA != null && sigA.IsZero)
			return sigA;
			if (sigB != null && sigB.IsZero)
			return sigB;

			// A one constant is the identity for AND, so the other input is returned unchanged. If
			// both inputs are one, sigB is returned.
			if (sigA != null && sigA.IsOne)
			return sigB;
			if (sigB != null && sigB.IsOne)
			return sigA;

			// Neither input is a constant here, so both become equations and are joined into one
			// product term.
			NorleNo.Common.Db.DeviceDb.Arch.CyEqn a = CreateEqn(sigA);
			NorleNo.Common.Db.DeviceDb.Arch.CyEqn b = CreateEqn(sigB);
			NorleNo.Common.Db.DeviceDb.Arch.CyEqn term = CyEqn.And(a, b);

			// Unique names built from baseName keep repeated calls with the same base from
			// colliding.
			CyName outName = m_nmMgr.GetUniqueName((string)baseName, "__AND_OUT");
			CyName cellName = m_nmMgr.GetUniqueName((string)baseName, "__AND");

			// The output signal takes sigA's signal type, and a new macrocell implementing the
			// term drives it.
			CySignal andOut = m_mapped.SigMgr.Create(outName, sigA.SignalType);
			CreateMcFromEqn(term, andOut, cellName);
			return andOut;
		}

        /// <summary>
        /// Builds a readable clock label for the report and for messages. A non-constant clock uses
        /// the display name from ClockCell when ClockCell drives it, and otherwise the qualified
        /// name of its source. Constants give "Constant 1" or "Constant 0", and null gives
        /// "&lt;Unassigned&gt;".
        /// </summary>
        string ClockSourceName(NorleNo.Common.Db.DeviceDb.Arch.CySignal clock)
        {
            NorleNo.Device.FitLib.DesignWideResources.Clocks.ICyClockInfoQuery clockInfo = null;
            // Clock info is looked up only when the source component is the global clock cell;
            // otherwise it stays null and the source name is used.
            if (ClockCell != null && clock != null && clock.Source != null && clock.Source.Comp == ClockCell)
                clockInfo = ClockCell.GetClockInfo(clock.Source);
            if (clock != null)
            {
                if (!clock.IsConstant)
                {
                    if (clockInfo == null)
                        return clock.Source.QualifiedName.ToString();
                    else
                        return clockInfo.DisplayName;
                }
                else
                {
                    if (!clock.IsZero)
                        return "Constant 1";
                    else
                        return "Constant 0";
                }
            }

            return "<Unassigned>";
        }

        /// <summary>
        /// This gathers all the UDB components into a list and resolves whether they should have clocks w/enables
        /// routed to them using DSI Signal routing or if they have clock routing.
        /// </summary>
        protected void ResolveUDBRoutedClocks()
        {
            // Components are gathered first and resolved in a second loop, so resolution works on
            // a fixed list rather than while the component manager is being enumerated.
            NorleNo.Common.Base.CyVector<NorleNo.Common.Db.DeviceDb.Arch.CyComp> compList = new NorleNo.Common.Base.CyVector<NorleNo.Common.Db.DeviceDb.Arch.CyComp>();
            // Keyed by a component's original clock signal. It is shared by every component, so
            // each distinct clock is traced once, and it later drives the report.
            NorleNo.Common.Base.CyDictionary<NorleNo.Common.Db.DeviceDb.Arch.CySignal, CalroLiaRoutedClockResult> clockResults = new NorleNo.Common.Base.CyDictionary<NorleNo.Common.Db.DeviceDb.Arch.CySignal, CalroLiaRoutedClockResult>();
            CyP3ClockFinder clkFinder = new CyP3ClockFinder(m_mapped);

            CyCompMgr compMgr = m_mapped.CompMgr;
            foreach (CyComp curComp in compMgr)
            {
                CyCompDef curDef = curComp.CompDef;
                if (curComp is Mapped.ICyPkUdbContent)
                {
                    // UDB clock-enable cells are skipped. ResolveUDBRoutedClock also returns early
                    // for clocks sourced by such cells.
                    if (curDef == CompDefUdbClockEnableCell)
                        continue;

                    compList.Add(curComp);
                }
            }

            foreach (CyComp curComp in compList)
            {
                ResolveUDBRoutedClock(curComp, clkFinder, clockResults);
            }

            // The report section is written only when at least one clock was resolved. Each entry
            // lists the original clock, the effective clock and the enable, or "True" when there
            // is no enable.
            if (clockResults.Keys.Count > 0)
            {
                CyBookmarkWriter bmw = new CyBookmarkWriter(m_rpt);
                bmw.WriteStart("UDB Routed Clock Assignment");
                CyPrintStyle style = new CyPrintStyle();
                style.IncrIndent();

                foreach (NorleNo.Common.Db.DeviceDb.Arch.CySignal clk in clockResults.Keys)
                {
                    CyPrintStyle.PrintIndent(m_rpt, style);
                    m_rpt.WriteLine(CalroLiaRoutedClockResult.ClockLabel + ClockSourceName(clk));
                    style.IncrIndent();
                    CyPrintStyle.PrintIndent(m_rpt, style);
                    m_rpt.WriteLine(CalroLiaRoutedClockResult.EffClockLabel + ClockSourceName(clockResults[clk].Clock));
                    if (clockResults[clk].Enable != null)
                    {
                        CyPrintStyle.PrintIndent(m_rpt, style);
                        m_rpt.WriteLine(CalroLiaRoutedClockResult.EnableLabel + ClockSourceName(clockResults[clk].Enable));
                    }
                    else
                    {
                        CyPrintStyle.PrintIndent(m_rpt, style);
                        m_rpt.WriteLine(CalroLiaRoutedClockResult.EnableLabel + "True");
                    }
                    style.DecrIndent();
                }
                bmw.WriteEnd();
            }
        }

		/// <summary>
		/// Decides, for one UDB component, whether its clock is used directly or split into an
		/// effective clock plus an enable. It returns without changes when the component has no
		/// clock, when the clock comes from a clock-enable cell, or when UDB_CLK_ENABLE_SIGNAL_PROP
		/// is already set on the clock.
		/// </summary>
		void ResolveUDBRoutedClock(NorleNo.Common.Db.DeviceDb.Arch.CyComp comp, 
                                    CyP3ClockFinder clkFinder, NorleNo.Common.Base.CyDictionary<NorleNo.Common.Db.DeviceDb.Arch.CySignal, 
                                    CalroLiaRoutedClockResult> clockResults)
		{
			NorleNo.Device.FitterPSoC.Common.Mapped.ICyPkUdbContent comp_cast = comp as NorleNo.Device.FitterPSoC.Common.Mapped.ICyPkUdbContent;

			NorleNo.Common.Db.DeviceDb.Arch.CyPolarity clkPolarity;
			// Gets the clock together with its polarity. The polarity later goes either to the
			// clock or to the enable.
			NorleNo.Common.Db.DeviceDb.Arch.CySignal clkSignal = comp_cast.GetClock(out clkPolarity);
			NorleNo.Common.Base.CyApp app;

			if (clkSignal == null)
				return;
			if (clkSignal.Source.Comp.CompDef == CompDefUdbClockEnableCell) // uses internal routing, not a DSI signal clock
				return;
			if (clkSignal.PropSet.Locate(UDB_CLK_ENABLE_SIGNAL_PROP) != null) // If it is already assigned, ignore
				return;

            // A digital global clock needs no enable, so the component is left as it is. A warning
            // is raised only when the clock is asynchronous and the component is neither a
            // macrocell nor a sync cell.
            if (clkSignal.IsGlobalClock && !clkSignal.IsAnalogClock)
            {
                if (!(comp is CyPkMacroCell) && !(comp is CyPkSyncCell) && !ClockCell.IsClockSynchronous(clkSignal.Source))
                {
                    app = NorleNo.Common.Base.CyApp.GetCurrentApp();
                    mpr.AsyncRoutedUDBClock(CyFitter.DsFitMsgMgr, app.ExecutableName, ClockSourceName(clkSignal), (string)comp.Name);
                }
                return;
            }

			// Additional logic to determine where we need to go through
			// a clock enable cell.  This is in support of the cases:
			//	1)  We definitely need to use an enable cell as we have
			//		something more than just a clock (eg. clock plus enable)
			//  2)  We have simple clocks, but their "effective" clock
			//		is different.  Consider several datapaths and an
			//		enable in this case.  The effective clock signal
			//		is the global clock.
			// If we have an enable, then we are in the first case as
			// we always have an enable if it wasn't globally routed.
			// If we don't have an enable, we were globally routed
			// or have to determine globally routed from the trace of
			// the input clock to the global clock source
			NorleNo.Common.Db.DeviceDb.Arch.CySignal enable = null;
			NorleNo.Common.Db.DeviceDb.Arch.CySignal resultClock = null;
			bool extClkUsed = false;

			// On a cache hit, the earlier trace result for this clock is reused.
			if (clockResults.ContainsKey(clkSignal))
			{
				resultClock = clockResults[clkSignal].Clock;
				enable = clockResults[clkSignal].Enable;
				extClkUsed = clockResults[clkSignal].ExtClkUsed;

			}
			else
			{
				// Go scouting
				resultClock = clkFinder.CommonClock(clkSignal.Source);
				// If no common clock is found, or it is the clock itself, the clock is used
				// directly with no enable. Otherwise the common clock drives the component and the
				// original signal becomes the enable. Example: a signal s derived from global
				// clock g gives resultClock = g and enable = s. extClkUsed is then false, unless g
				// is not a digital global clock.
				if ((resultClock == null) || resultClock == clkSignal)
				{
					resultClock = clkSignal;
                    enable = null;
					extClkUsed = true;
				}
				else
				{
					enable = clkSignal;
					extClkUsed = false;
					if (!resultClock.IsGlobalClock || resultClock.IsAnalogClock)
					{
						extClkUsed = true;
					}
				}
				// Record the results for later on..
				clockResults[clkSignal] = new CalroLiaRoutedClockResult(resultClock, enable, extClkUsed);
			}

            // The result counts as global only if it is a non-null, non-analog global clock.
            bool isGlobalClock = false;

            if (resultClock != null && resultClock.IsGlobalClock && !resultClock.IsAnalogClock)
                isGlobalClock = true;

			// Did we end up using a global clock (should always have that possibility!!!)
            if (!(comp is CyPkMacroCell) && !(comp is CyPkSyncCell))
            {
                // When isGlobalClock is false, the test short-circuits, so a null resultClock is
                // never dereferenced. A warning covers results that are not digital global clocks,
                // and global clocks that are asynchronous.
                if (isGlobalClock == false || (resultClock.IsGlobalClock && !resultClock.IsAnalogClock && !ClockCell.IsClockSynchronous(resultClock.Source)))
                {
                    app = NorleNo.Common.Base.CyApp.GetCurrentApp();
                    mpr.AsyncRoutedUDBClock(CyFitter.DsFitMsgMgr, app.ExecutableName, ClockSourceName(clkSignal), (string)comp.Name);
                }
            }
			// The results are written onto the component before its clock is set.
			comp_cast.ClkEnable = enable;
			comp_cast.ExtClkUsed = extClkUsed;

			// With an enable, the original polarity moves to the enable and the effective clock is
			// set positive. Without one, the original polarity stays on the clock.
			if (enable != null)
			{
				comp_cast.EnableMode = CyEnableType.SIGNAL;
				comp_cast.ClkEnablePolarity = clkPolarity;

				// Apply the method to the mapped clock signal/component now (as "clkSignal" could have already been mapped)
				SetUDBClock(comp, resultClock, CyPolarity.POS);
			}
			else
			{
				SetUDBClock(comp, resultClock, clkPolarity);
			}
		}

		/// <summary>
		/// Moves the targets of globalClk that cannot take this global clock onto dsiClock. After
		/// each move the scan breaks and restarts, so the foreach never continues over targets the
		/// move may have changed. The loop ends after a pass that moves nothing.
		/// </summary>
		protected void MigrateRoutedClocks(bool isDigital, string globalClkName, NorleNo.Common.Db.DeviceDb.Arch.CySignal globalClk, NorleNo.Common.Db.DeviceDb.Arch.CySignal dsiClock)
		{
			NorleNo.Common.Base.CyApp app;
			app = NorleNo.Common.Base.CyApp.GetCurrentApp();

			bool are_we_done = false;
			while (!are_we_done)
			{
				are_we_done = true;
				foreach (NorleNo.Common.Db.DeviceDb.Arch.CyPort port in globalClk.Targets)
				{
                    CyPortDef targetPortDef = port.PortDef;
					// A target moves if it is not a clock port, accepts only non-global clocks, or
					// accepts non-global clocks but is the wrong domain, digital or analog. The
					// else branches below are reached only for wrong-domain ports that cannot take
					// a non-global clock, and those get an error instead.
					if (!targetPortDef.IsClockPort ||
							(!targetPortDef.CanHaveGlobalClock && targetPortDef.CanHaveNonGlobalClock) ||
							((targetPortDef.CanHaveNonGlobalClock) &&
							((isDigital && !targetPortDef.IsDigitalClockPort) ||
							(!isDigital && !targetPortDef.IsAnalogClockPort))))

					{
						// A macrocell rewires its input through ReplaceInput; any other component
						// simply gets its port signal reassigned.
						if (port.Comp is NorleNo.Device.FitterPSoC.Common.Mapped.CyPkMacroCell)
						{
							(port.Comp as NorleNo.Device.FitterPSoC.Common.Mapped.CyPkMacroCell).ReplaceInput(globalClk, dsiClock, targetPortDef.IsClockPort);
						}
						else
						{
							port.Signal = dsiClock;
						}
						are_we_done = false;
						break;
					}
					else if (isDigital && !targetPortDef.IsDigitalClockPort)
					{
						mpr.InvalidDigitalClockConn(CyFitter.DsFitMsgMgr, app.ExecutableName, globalClkName, port.Comp.Name.Value, targetPortDef.Name);
					}
					else if (!isDigital && !targetPortDef.IsAnalogClockPort)
					{
						mpr.InvalidAnalogClockConn(CyFitter.DsFitMsgMgr, app.ExecutableName, globalClkName, port.Comp.Name.Value, targetPortDef.Name);
					}
				}
			}
		}
		/// <summary>
		/// Rebuilds m_clockDrivers on each call. Each RTL signal with a non-empty clock_driver
		/// property is cloned into the mapped signal manager, and each comma-separated name in the
		/// property maps to that clone. Example: "clkA,clkB" gives two entries sharing one clone. A
		/// name seen before keeps its first driver, and a multiple-drivers message is raised.
		/// </summary>
		protected void GatherAndCreateClockDriverSignals()
		{
			m_clockDrivers = new NorleNo.Common.Base.CyDictionary<string, NorleNo.Common.Db.DeviceDb.Arch.CySignal>();

			NorleNo.Common.Db.DeviceDb.Arch.CyName clockDrivName = m_rtl.NameMgr.FindName("clock_driver");
			CySigMgr sigMgr = m_rtl.SigMgr;
			foreach (NorleNo.Common.Db.DeviceDb.Arch.CySignal signal in sigMgr)
			{
				NorleNo.Common.Db.DeviceDb.Arch.CyProp prop = signal.GetProp(clockDrivName);
				if (prop != null && prop.GetAs<NorleNo.Common.Db.DeviceDb.Arch.CyName>().Value != string.Empty) // If the prop's value is not an empty string
				{
					NorleNo.Common.Db.DeviceDb.Arch.CySignal newSignal = CloneInpSigFromRtl(signal, m_mapped.SigMgr);
					string clock = prop.GetAs<string>();

					// Names are split on commas only, with no trimming of spaces.
					foreach (string clk in clock.Split(new char[] { ',' }))
					{
						if (!m_clockDrivers.ContainsKey(clk))
						{
							m_clockDrivers.Add(clk, newSignal);
						}
						else
						{
							NorleNo.Common.Base.CyApp app;
							app = NorleNo.Common.Base.CyApp.GetCurrentApp();
							mpr.ClockInputMultipleDrivers(CyFitter.DsFitMsgMgr, app.ExecutableName, clk, (string)newSignal.Name, (string)m_clockDrivers[clk].Name);
						}
					}
				}

			}
		}

		/// <summary>
		/// Checks control cells and datapath cells from lists grouped by component definition. A
		/// definition missing from the dictionary is skipped.
		/// </summary>
		private void VerifyUDBCapabilities(NorleNo.Common.Base.CyDictionary<NorleNo.Common.Db.DeviceDb.Arch.CyCompDef, NorleNo.Common.Base.CyVector<NorleNo.Common.Db.DeviceDb.Arch.CyComp>> compLists)
		{
			if (compLists.ContainsKey(CompDefControlCell))
			{
				foreach (NorleNo.Common.Db.DeviceDb.Arch.CyComp curCtrlReg in compLists[CompDefControlCell])
				{
					VerifyNewControlRegister(curCtrlReg);
				}
			}

			if (compLists.ContainsKey(CompDefDPCell))
			{
				foreach (NorleNo.Common.Db.DeviceDb.Arch.CyComp curDP in compLists[CompDefDPCell])
				{
					VerifyNewDataPath(curDP);
				}
			}
		}

		/// <summary>
		/// Only the first set bit of Mode0 is examined, since both branches break. The register is
		/// flagged if Mode1 is also set at that bit. Example: Mode0 = {F,T,T} and Mode1 = {T,F,T}
		/// stop at bit 1 with no flag. A flagged register is reported only when its clock is
		/// asynchronous.
		/// </summary>
		private static void VerifyNewControlRegister(NorleNo.Common.Db.DeviceDb.Arch.CyComp comp)
		{
			NorleNo.Device.FitterPSoC.Common.Mapped.CyPkControlCell ctlReg = comp as NorleNo.Device.FitterPSoC.Common.Mapped.CyPkControlCell;
			if (ctlReg != null)
			{
				bool issueError = false;
				for (int x = 0; x < ctlReg.Mode0.Length; x++)
				{
					if (ctlReg.Mode0[x] == true)
					{
						if (ctlReg.Mode1[x] == false) // only legal case for control bit
							break;
						else  // illegal control register case
						{
							issueError = true;
							break;
						}
					}
				}

				if (issueError)
				{
					NorleNo.Common.Db.DeviceDb.Arch.CyPolarity clkPolarity;
					ctlReg.GetClock(out clkPolarity);
					if (ctlReg.ClockIsAsync())
					{
						NorleNo.Common.Base.CyApp app;
						app = NorleNo.Common.Base.CyApp.GetCurrentApp();
						mpr.PulseModeAsync(CyFitter.DsFitMsgMgr, app.ExecutableName, comp.Name.Value);
					}
				}
			}
		}

		/// <summary>
		/// Reports a datapath that uses parallel input while neither the fixed nor the dynamic
		/// parallel-in option is set.
		/// </summary>
		private static void VerifyNewDataPath(NorleNo.Common.Db.DeviceDb.Arch.CyComp comp)
		{
			NorleNo.Device.FitterPSoC.Common.Mapped.CyPkDatapathCell dpCell = comp as NorleNo.Device.FitterPSoC.Common.Mapped.CyPkDatapathCell;
			if ((dpCell != null) && dpCell.UsesParallelIn && !dpCell.ParallelInFixed && !dpCell.ParallelInDyn)
			{
				NorleNo.Common.Base.CyApp app;
				app = NorleNo.Common.Base.CyApp.GetCurrentApp();
				mpr.DatapathPInRoutedNotEnabled(CyFitter.DsFitMsgMgr, app.ExecutableName, comp.Name.Value);
			}
		}

		/// <summary>
		/// Runs only at verbose level 3 or above. It reports each attribute the control file lists
		/// as not applied.
		/// </summary>
		private void VerifyAttributeApplied()
		{
			if (m_options.VerboseLevel >= 3)
			{
				if (m_mapped.DB.ControlFile != null && m_mapped.DB.ControlFile.AttributeNotApplied != null)
				{
					foreach (string attribute in m_mapped.DB.ControlFile.AttributeNotApplied)
					{
						NorleNo.Common.Base.CyApp app;
						app = NorleNo.Common.Base.CyApp.GetCurrentApp();
						mpr.FailSetAttribute(CyFitter.DsFitMsgMgr, app.ExecutableName, attribute);
					}
				}
			}
		}

		/// <summary>
		/// Only stores the arguments and the executable name. Init must be called before Map.
		/// </summary>
		public CyPkMapInternal(NorleNo.Common.Db.DeviceDb.Arch.DralaLixRtl rtl, System.IO.TextWriter rptout,
			                   NorleNo.Common.Db.DeviceDb.Arch.CyOptions options,
		                       NorleNo.Common.Base.CyDictionary<string, object> archParamSubs,
		                       NorleNo.Common.Db.DeviceDb.Catalog.ICyDcDevice devNode)
		{
			m_rtl = rtl;
			m_rpt = rptout;
			m_options = options;
			m_archParamSubs = archParamSubs;
			m_devNode = devNode;
			m_appName = NorleNo.Common.Base.CyApp.GetCurrentApp().ExecutableName;
		}

		/// <summary>
		/// Returns false if the mapped design fails to initialise. In that case the Espresso
		/// connection and the other state below are not set up.
		/// </summary>
		public bool Init()
		{
			DB = m_rtl.DB as NorleNo.Device.FitterPSoC.Common.Arch.CyPkDB;
			m_mapped = new NorleNo.Device.FitterPSoC.Common.Mapped.CyPkDesignMapped(DB, NorleNo.Common.Db.DeviceDb.Arch.DralaLix.GetStartingSigId(m_rtl), m_archParamSubs, m_devNode);
			if (!m_mapped.Init())
			{
				return false;
			}

			// The Espresso tools are looked for under InstallLocation/warp/bin. The connection is
			// started here and exposed through GetEspresso.
			m_espresso = new NorleNo.Common.Db.DeviceDb.Arch.CyEspressoInterface(System.IO.Path.Combine(System.IO.Path.Combine(NorleNo.Common.Base.CyApp.GetCurrentApp().InstallLocation, "warp"), "bin"));
			m_espresso.StartConnection();

			m_nmMgr = DB.NameMgr;
			m_debugFileTag = -1;
			// Five separate absorb caches are created, each an empty dictionary keyed by signal.
			m_absorbCache = new NorleNo.Common.Base.CyDictionary<NorleNo.Common.Db.DeviceDb.Arch.CySignal, CyMapAbsorbData>[5];
			int x;
			for (x = 0; x < 5; x++)
				m_absorbCache[x] = new NorleNo.Common.Base.CyDictionary<NorleNo.Common.Db.DeviceDb.Arch.CySignal, CyMapAbsorbData>();
			m_mappedComps = new NorleNo.Common.Base.CyDictionary<NorleNo.Common.Db.DeviceDb.Arch.CyComp, byte>();

			// Get some commonly used names
			m_nmOptLevel = m_nmMgr.FindName("opt_level");
			m_nmSumSplit = m_nmMgr.FindName("sum_split");

			// Create a macrocell to keep defunct enable product terms alive until we make
			// the final verilog netlist
			NorleNo.Common.Db.DeviceDb.Arch.CyName enableKeep = m_nmMgr.FindName("-- keeper of enables --");
			// A uniquely named macrocell holds defunct enable product terms so they survive until
			// the final netlist.
			enableKeep = GetNewMappedCompName(enableKeep, "", m_mapped);

			// Create the enable keeper
			m_enableKeeper = new Mapped.CyPkMacroCell(m_mapped, enableKeep);
			// Create the enabled flipflop lookup table
			m_enabledFFs = new NorleNo.Common.Base.CyDictionary<NorleNo.Common.Db.DeviceDb.Arch.CyComp, NorleNo.Common.Db.DeviceDb.Arch.CySignal>();

			// The global clock counts are set on the signal manager before CreateGlobalClockCell
			// runs below.
			m_mapped.SigMgr.SetNumDigitalGlobalClocks(8);
			m_mapped.SigMgr.SetNumAnalogGlobalClocks(ChipParams.NumAnalogClocks);
			// Each definition is located by name. The as casts give null if the name is absent or
			// of another type.
			m_compDefP3DPRtl = m_rtl.CompDefMgr.Locate("cy_psoc3_dp") as NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3DPRtl;
			m_compDefP3IntRtl = m_rtl.CompDefMgr.Locate("cy_isr_v1_0") as NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3IntRtl;
			m_compDefP3StatusRtl = m_rtl.CompDefMgr.Locate("cy_psoc3_status") as NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3StatusRtl;
			m_compDefP3StatusIRtl = m_rtl.CompDefMgr.Locate("cy_psoc3_statusi") as NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3StatusIRtl;
			m_compDefP3DrqRtl = m_rtl.CompDefMgr.Locate("cy_dma_v1_0") as NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3DrqRtl;
			m_compDefP3CChainRtl = m_rtl.CompDefMgr.Locate("cy_psoc3_carry") as NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3CChainRtl;
			m_compDefP3LogicalPortRtl = m_rtl.CompDefMgr.Locate("cy_psoc3_port_v1_0") as NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3LogicalPortRtl;
			m_compDefP3PinGroupRtl = m_rtl.CompDefMgr.Locate("cy_psoc3_pins_v1_10") as NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3PinGroupRtl;

			// Create Clock/Enable net
			CreateGlobalClockCell();

			m_globalSignalRefs = new NorleNo.Common.Base.CyDictionary<string, NorleNo.Common.Base.CyVector<NorleNo.Common.Db.DeviceDb.Arch.CySignal>>();

			return true;
		}

		/// <summary>
		/// Runs the mapping passes in a fixed order, then reports the elapsed time. Example: 2345
		/// ms prints as "2s.345ms".
		/// </summary>
		public Mapped.CyPkDesignMapped Map()
		{
			DateTime startTime = DateTime.UtcNow;

			// Map the design into the components.
			InitialMapping();

			Optimize();

			CollapseRemainingDFFEnables();

            ApplyLocationInformation();
			Finish();

			CoutStatus("");

			
			TimeSpan mapTime = DateTime.UtcNow.Subtract(startTime);
			long ignorethis = (long)mapTime.TotalMilliseconds;
			m_rpt.WriteLine("Technology Mapping: Elapsed time ==> {0}s.{1:d3}ms", ignorethis / 1000, ignorethis % 1000);

            // If a component was removed from our original input, notify the user.
            if (m_componentRemoved)
            {
                CyApp app = CyApp.GetCurrentApp();
                string reportFile = m_options.ReportFileName;
                // A relative report path is made absolute against the current directory, so the
                // notice points at the actual report file.
                if (!System.IO.Path.IsPathRooted(reportFile))
                    reportFile = System.IO.Path.Combine(Environment.CurrentDirectory, reportFile);
                CyDocLoc[] targets = new CyDocLoc[] { new CyDocLoc(reportFile, "outline", "Tech mapping", "Tech mapping") };
                mpr.RemovingUnusedComponent(m_noticeSet, Arch.CyPkDB.GetProjectId(DB), null, targets, app.ProductName);
            }

            // All notices gathered during mapping are published together, once, at the end.
            m_noticeSet.Publish(CyStsMsgNoticeReasons.TECH_MAP);

			return m_mapped;
		}

		public NorleNo.Common.Db.DeviceDb.Arch.CyEspressoInterface GetEspresso()
		{
			return m_espresso;
		}

		/// <summary>
		/// Returns null in every case.
		/// </summary>
		public static NorleNo.Common.Db.DeviceDb.Arch.CySignal GetTrueSignal()
		{
			return null;
		}

		/// <summary>
		/// These forward to definitions held by the RTL design or the mapped design. The P3 ones
		/// return the fields cached in Init, which are null before Init or when a lookup failed.
		/// </summary>
		protected CyCompDefBuf CompDefBuf { get { return m_rtl.CompDefBuf; } }
		protected CyCompDefBufoe CompDefBufoe { get { return m_rtl.CompDefBufoe; } }
		protected CyCompDefDsrffe CompDefDsrffe { get { return m_rtl.CompDefDsrffe; } }
		protected CyCompDefEqn CompDefEqn { get { return m_rtl.CompDefEqn; } }
		protected CyCompDefTsrff CompDefTsrff { get { return m_rtl.CompDefTsrff; } }
		protected CyCompDefABufInternal CompDefABufInternal { get { return m_rtl.CompDefABufInternal; } }
		protected NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3DPRtl CompDefP3DPRtl { get { return m_compDefP3DPRtl; } }
		protected NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3IntRtl CompDefP3IntRtl { get { return m_compDefP3IntRtl; } }
		protected NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3StatusRtl CompDefP3StatusRtl { get { return m_compDefP3StatusRtl; } }
		protected NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3StatusIRtl CompDefP3StatusIRtl { get { return m_compDefP3StatusIRtl; } }
		protected NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3DrqRtl CompDefP3DrqRtl { get { return m_compDefP3DrqRtl; } }
		protected NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3CChainRtl CompDefP3CChainRtl { get { return m_compDefP3CChainRtl; } }
		protected NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3LogicalPortRtl CompDefP3LogicalPortRtl { get { return m_compDefP3LogicalPortRtl; } }
		protected NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3PinGroupRtl CompDefP3PinGroupRtl { get { return m_compDefP3PinGroupRtl; } }

		protected CyPkCompDefMacroCell CompDefMacroCell { get { return m_mapped.CompDefMacroCell; } }
		protected CyPkCompDefIOCell CompDefIOCell { get { return m_mapped.CompDefIOCell; } }
		protected CyPkCompDefDatapathCell CompDefDPCell { get { return m_mapped.CompDefDPCell; } }
		protected CyPkCompDefStatusCell CompDefStatusCell { get { return m_mapped.CompDefStatusCell; } }
		protected CyPkCompDefStatusICell CompDefStatusICell { get { return m_mapped.CompDefStatusICell; } }
		protected CyPkCompDefSyncCell CompDefSyncCell { get { return m_mapped.CompDefSyncCell; } }
		protected CyPkCompDefUdbClockEnableCell CompDefUdbClockEnableCell { get { return m_mapped.CompDefUdbClockEnableCell; } }
		protected CyPkCompDefCount7Cell CompDefCount7Cell { get { return m_mapped.CompDefCount7Cell; } }
		protected CyPkCompDefDrqCell CompDefDrqCell { get { return m_mapped.CompDefDrqCell; } }
		protected CyPkCompDefControlCell CompDefControlCell { get { return m_mapped.CompDefControlCell; } }
		protected CyPkCompDefInterruptCell CompDefInterruptCell { get { return m_mapped.CompDefInterruptCell; } }
		protected CyPkCompDefCCCell CompDefCCCell { get { return m_mapped.CompDefCCCell; } }
		protected CyPkCompDefDsModCell CompDefDsModCell { get { return m_mapped.CompDefDsModCell; } }
		protected CyPkCompDefVidacCell CompDefVidacCell { get { return m_mapped.CompDefVidacCell; } }
		protected CyPkCompDefComparatorCell CompDefComparatorCell { get { return m_mapped.CompDefComparatorCell; } }
		protected CyPkCompDefConnectorCell CompDefConnectorCell { get { return m_mapped.CompDefConnectorCell; } }
		protected CyPkCompDefAmuxCell CompDefAmuxCell { get { return m_mapped.CompDefAmuxCell; } }
        protected CyPkCompDefVrefCell CompDefVrefCell { get { return m_mapped.CompDefVrefCell; } }
        protected CyPkCompDefCanCell CompDefCanCell { get { return m_mapped.CompDefCanCell; } }
	}
}
