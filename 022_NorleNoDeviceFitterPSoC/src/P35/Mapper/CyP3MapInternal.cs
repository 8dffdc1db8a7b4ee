/*
 * Maps a netlist onto device resources by overriding hooks of a shared mapper base class. Clock
 * handling runs in stages: CreateGlobalClockCell builds the clock block and one mapped signal per
 * configured clock, and CreateGlobalClocks removes pass-through clocks and binds the remaining
 * dividers to numbered digital or analog global positions. The verification methods check that
 * fixed-function blocks, timers, interrupts, USB and references are wired as the device allows,
 * reporting through the fitter message managers. InitialMapping fixes the order of the mapping
 * stages. PostInitialMappingFixup regroups voltage references and analog location cells, gives
 * auto-enable references their own comparators and connects device-wide signals. State shared
 * between steps lives in inherited fields such as m_clkInfos, m_mapped and m_rtl, plus lazily
 * created system cells cached in this class.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Text;

using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.Common.Placer;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.P35.Analog;
using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Device.FitterPSoC.P35.Mapped;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using IoCap = NorleNo.Common.Db.DeviceDb.Catalog.CyIOCapability;
using CyArch = NorleNo.Device.FitterPSoC.P35.Arch;
using CyMapped = NorleNo.Device.FitterPSoC.Common.Mapped;
using CyApp = NorleNo.Common.Base.CyApp;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.Tools;
using System.Linq;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;

namespace NorleNo.Device.FitterPSoC.P35.Mapper
{
	/// <summary>
	/// Most members override protected hooks of CyPkMapInternal. Where the call order is visible
	/// here, it is set by InitialMapping and PostInitialMappingFixup.
	/// </summary>
	internal class CyP3MapInternal : CyPkMapInternal
	{
		/// <summary>
		/// Each of these cells is created on first use by its matching private property and then
		/// cached. It therefore exists at most once per mapper, and only if some code path asks for
		/// it.
		/// </summary>
		private CyPkBoostCell m_boostCell;
		private CyPkCacheCell m_cacheCell;
		private CyPkSpcCell m_spcCell;
		private CyPkPmCell m_pmCell;
		private CyPkLvdCell m_lvdCell;
		private CyPkTFaultCell m_tfaultCell;

		#region Ctor
		/// <summary>
		/// Passes every argument unchanged to the base constructor. The cached cell fields start as
		/// null.
		/// </summary>
		public CyP3MapInternal(DralaLixRtl rtl, TextWriter rptout, CyOptions options, CyDictionary<string, object> archParamSubs, ICyDcDevice devNode) : base(rtl, rptout, options, archParamSubs, devNode)
		{
		}
        #endregion

        #region Clocks
        /// <summary>
        /// Builds the clock block cell, then creates one mapped signal per built-in clock and binds
        /// it to the block port that fits its clock type. After that it hooks the system divider
        /// inputs to any pin-sourced built-in clocks. Finally it registers the digital dividers so
        /// that each is created after the divider it is sourced from.
        /// </summary>
        protected override void CreateGlobalClockCell()
		{
			// Runs before the clock block is created, so driver signals for clocks are gathered
			// first.
			GatherAndCreateClockDriverSignals();
			// The block is registered with the mapped design right after it is created, so
			// ClockCell and the mapped design refer to the same object from here on.
			m_clkCell = new CyP3ClockBlockCell(m_mapped,
				CreateUniqueName(null, "ClockBlock"));
			CyP3CompDefClockBlockCell defn = ClockCell.MyCompDef;
			m_mapped.RegisterClockBlock(ClockCell);

			// Create the global clock signals and their drivers as needed
			CyDWRMgr dwrMgr = DB.DWRMgr;
			// The IDs are copied into a list once because the model is walked twice: first for the
			// built-in clocks, then for the digital dividers.
			List<string> clkIds = new List<string>();
			CyP35ClockModel clkModel = dwrMgr.GetResourceModel<CyP35ClockModel>(CyResourceType.eClock);
			foreach (string clkId in clkModel.ClockIDs)
			{
				clkIds.Add(clkId);
			}
			CySignal sysDigDivIn = null;
			CySignal sysGlbDiv = null;
			foreach (string clkId in clkIds)
			{
				CyP35ClockInfo clkInfo = clkModel.pvt_GetClockById(clkId);
				// A clock with a configuration error stops the whole run through CyApp.Abort
				// before any of its signals are created.
				CyErr err = clkModel.GetClockError(clkId);
				if (err.IsNotOk)
				{
					CyApp.Abort("Aborting..." + err.Message);
				}
				CySignal clkInSig = null;
				// When an enabled clock's source is a master clock source pin, the pin's RTL
				// signal is found by netlist name and cloned into the mapped design. If the pin
				// signal can't be found, an error is reported and clkInSig stays null.
				if (clkInfo.HasSrcClk && clkInfo.Enabled)
				{
					var pinSrc = clkModel.pvt_GetClockById(clkInfo.SrcClkID);
					if (pinSrc.Scope == CyClockScope.MasterClockSource)
					{
						var pinName = DB.NameMgr.FindName(pinSrc.NetlistName);
						clkInSig = m_rtl.SigMgr.FindDigitalSignal(pinName);

						if (clkInSig == null)
						{
							mpr.UnknownClockSource(CyFitter.DsFitMsgMgr, m_appName, pinSrc.NetlistName, clkInfo.DisplayName);
						}
						else
						{
							clkInSig = m_mapped.SigMgr.Clone(clkInSig);
						}
					}
				}
				switch (clkInfo.Scope)
				{
					case CyClockScope.Builtin:
						// Only enabled built-in clocks with a resolved pin source feed the system
						// dividers. The USB clock's source becomes the global divider input, and
						// any other becomes the digital divider input. If several qualify, the
						// last one seen wins.
						if (clkInSig != null && clkInfo.Enabled)
						{
							if (clkInfo is CyClockInfoUSB)
							{
								sysGlbDiv = clkInSig;
							}
							else
							{
								sysDigDivIn = clkInSig;
							}
						}
						// Create the generated clock's signal (it won't have a driver unless it's 100kHz/32kHz ILO)
						var clkInfoSigName = CreateUniqueName(null, ClockCell.Name.Value + "_" + clkInfo.NetlistName);
						// Every built-in clock gets its own signal, named from the block name and
						// the clock's netlist name. The block port it drives depends on the
						// concrete clock info type tested below.
						var clkInfoSig = m_mapped.SigMgr.Create(clkInfoSigName, CySignalType.eDIGITAL);
                        if (clkInfo is CyClockInfoIMO)
                        {
                            ClockCell.IMOInfo = clkInfo as CyClockInfoIMO;

                            ClockCell.SetSignal(clkInfoSig, defn.ClkIMO);
                        }
                        else if (clkInfo is CyClockInfoILO)
                        {
                            ClockCell.ILOInfo = clkInfo as CyClockInfoILO;

                            ClockCell.SetSignal(clkInfoSig,defn.ClkILO);

                            // The ILO gets three more output signals besides its main one, one per
                            // fixed-rate port. EliminateDirectClocks later picks one of them
                            // according to the selected oscillator.
                            var iloSigName = CreateUniqueName(null, ClockCell.Name.Value + "_100k");
                            var iloSig = m_mapped.SigMgr.Create(iloSigName, CySignalType.eDIGITAL);
                            ClockCell.SetSignal(iloSig, defn.Clk100k);

                            iloSigName = CreateUniqueName(null, ClockCell.Name.Value + "_1k");
                            iloSig = m_mapped.SigMgr.Create(iloSigName, CySignalType.eDIGITAL);
                            ClockCell.SetSignal(iloSig, defn.Clk1k);

                            iloSigName = CreateUniqueName(null, ClockCell.Name.Value + "_32k");
                            iloSig = m_mapped.SigMgr.Create(iloSigName, CySignalType.eDIGITAL);
                            ClockCell.SetSignal(iloSig, defn.Clk32k);
                        }
                        else if (clkInfo is CyClockInfoBus)
						{
							// The bus clock has two signals: the global one, marked as a global
							// clock and bound to ClkBusGlb, and a separate _local signal on
							// ClkBus. CreateGlobalClocks later migrates routed uses from the first
							// to the second.
							clkInfoSig.MakeGlobalClock();
							ClockCell.BusInfo = clkInfo as CyClockInfoBus;
							ClockCell.SetSignal(clkInfoSig, defn.ClkBusGlb);
							var localSigName = CreateUniqueName(clkInfoSig, "_local");
							var localSig = m_mapped.SigMgr.Create(localSigName, CySignalType.eDIGITAL);
							ClockCell.SetSignal(localSig, defn.ClkBus);
						}
                        else if (clkInfo is CyClockInfoMasterClock)
                        {
                            ClockCell.MasterInfo = clkInfo as CyClockInfoMasterClock;

                            ClockCell.SetSignal(clkInfoSig, defn.ClkSync);

                            // Walks the master clock's source chain and warns if the chain reaches
                            // a digital signal pin that has input synchronization turned on.
                            CheckIsDerivedFromSynchronizedPin(clkInfo, clkModel);
                        }
                        else if (clkInfo is CyClockInfoXTAL)
                        {
                            ClockCell.XTALInfo = clkInfo as CyClockInfoXTAL;

                            ClockCell.SetSignal(clkInfoSig, defn.ClkXTAL);
                        }
                        else if (clkInfo is CyClockInfoXTAL_32KHZ)
                        {
                            ClockCell.WatchXTALInfo = clkInfo as CyClockInfoXTAL_32KHZ;

                            ClockCell.SetSignal(clkInfoSig, defn.Clk32kXtal);
                        }
                        else if (clkInfo is CyClockInfoPLL)
                        {
                            ClockCell.PLLInfo = clkInfo as CyClockInfoPLL;
                            
                            ClockCell.SetSignal(clkInfoSig, defn.ClkPLL);
                        }
                        else if ( clkInfo is CyClockInfoUSB)
                        {
                            // The USB clock info is stored, but its signal is not bound to any
                            // block port here.
                            ClockCell.USBInfo = clkInfo as CyClockInfoUSB;
                        }

                        // Built-in clocks are registered with null analog-digital signal and null
                        // clock control cell arguments.
                        AddClockInfo(clkInfo, clkInfoSig, null, null);
						break;
					// Digital dividers are handled by the second pass below. Analog clocks get no
					// signal in this method.
					case CyClockScope.Digital:
						break;
					case CyClockScope.Analog:
						break;
					case CyClockScope.MasterClockSource:
						// These are handled above; nothing to do here
						break;
					default:
						Trace.Fail("unknown clock scope");
						break;
				}
			}
			// Now hook up the system clock dividers
			ClockCell.SetSignal(sysDigDivIn,defn.DsiClkinDiv);
			ClockCell.SetSignal(sysGlbDiv,defn.DsiGlbDiv);
			// Create the rest of the generated clocks

			//eliminate outside dependencies; only references to other divisors or inputs should remain
			ReEstablishClockSources();

			// Collects every digital-scope clock as a pending divider.
			List<CyP35ClockInfo> divs = new List<CyP35ClockInfo>();
			foreach (string clkId in clkIds)
			{
				CyP35ClockInfo clkInfo = clkModel.pvt_GetClockById(clkId);
				if (clkInfo.Scope == CyClockScope.Digital)
				{
					divs.Add(clkInfo);
				}
			}
			// Creates dividers in dependency order. Each round takes the first pending divider
			// whose source is not itself pending, creates its signal, registers it and removes it
			// from the list. Example: pending is [A sourced by B, B sourced by IMO]. A is skipped
			// because B is still pending, so B is created first, and the next round creates A.
			while (divs.Count > 0)
			{
				int curIndx = 0;
				CyP35ClockInfo pInfo = divs[curIndx];
				CyP35ClockInfo srcClkInfo = null;
				if (pInfo.HasSrcClk)
				{
					srcClkInfo = clkModel.pvt_GetClockById(pInfo.SrcClkID);
				}
				// The scan stops at a divider that has no source, whose source ID is unknown to
				// the model, or whose source is not pending. If the end of the list is reached
				// first, pInfo is null and nothing is created in this round.
				while (pInfo.HasSrcClk && srcClkInfo != null && divs.Contains(srcClkInfo))
				{
					curIndx++;
					if (curIndx < divs.Count)
					{
						pInfo = divs[curIndx];
						if (pInfo.HasSrcClk)
						{
							srcClkInfo = clkModel.pvt_GetClockById(pInfo.SrcClkID);
						}
						else
						{
							srcClkInfo = null;
						}
					}
					else
					{
						pInfo = null;
						srcClkInfo = null;
					}
				}
				if (pInfo != null)
				{
					var sigName = CreateUniqueName(null, ClockCell.Name.Value + "_" + pInfo.NetlistName);
					var clkSig = m_mapped.SigMgr.Create(sigName, CySignalType.eDIGITAL);
					AddClockInfo(pInfo, clkSig, null, null);
					divs.Remove(pInfo);
				}
			}
		}

		/// <summary>
		/// Refuses to register a clock that divides the bus clock. An enabled analog or digital
		/// clock with a named source that is not a direct connection, and whose source is the bus
		/// clock, draws an error and is not passed to the base class. Every other clock goes
		/// straight to the base implementation.
		/// </summary>
		protected override void AddClockInfo(ICyClockInfoQuery clkInfo,
			CySignal clkSig,
			CySignal aDigClkSig,
			CyPkClockCtrlCell clkCell)
		{
            // srcInfo is null for clock infos that are not named sources, and that skips the
            // check.
            CyClockInfoNamedSource srcInfo = clkInfo as CyClockInfoNamedSource;
            if (clkInfo.HasSrcClk && clkInfo.Enabled)
            {
        		var dwrMgr = DB.DWRMgr;
                var clkMod = dwrMgr.GetResourceModel<ICyClockModel>(CyResourceType.eClock);
                var srcClkInfo = clkMod.GetClockInfoQueryByID(clkInfo.SrcClkID);
                if (srcInfo != null)
                {
                    if (!srcInfo.DirectConnect && (clkInfo.Scope == CyClockScope.Analog || clkInfo.Scope == CyClockScope.Digital))
                    {
                        if (srcClkInfo is CyClockInfoBus)
                        {
                            var app = CyApp.GetCurrentApp();
                            mpr.InvalidDividedBusClock(CyFitter.DsFitMsgMgr, app.ExecutableName, clkInfo.DisplayName);
                            return;
                        }
                    }
                }
            }

		    base.AddClockInfo(clkInfo, clkSig, aDigClkSig, clkCell);
		}

        /// <summary>
        /// Follows source links from clkInfo until it reaches a digital-signal clock, then hands
        /// that clock to the overload below. The walk ends without a check when a clock has no
        /// source or when the model returns null for a source ID.
        /// </summary>
        private void CheckIsDerivedFromSynchronizedPin(ICyClockInfoQuery clkInfo, CyP35ClockModel clkModel)
        {
            do
            {
                if (clkInfo is CyClockInfoDIG_SIG)
                {
                    CheckIsDerivedFromSynchronizedPin( clkInfo as CyClockInfoDIG_SIG, clkModel );

                    return;
                }

                if (clkInfo.HasSrcClk)
                {
                    clkInfo = clkModel.pvt_GetClockById( clkInfo.SrcClkID );
                }
            }
            while (clkInfo != null && clkInfo.HasSrcClk);
        }

        /// <summary>
        /// Finds the RTL signal of the pin that sources the digital-signal clock. The pin
        /// component's 'input_sync' property holds one character per pin bit. If the signal comes
        /// from the FB port of a pin group and its bit is '1', a warning is issued.
        /// </summary>
        private void CheckIsDerivedFromSynchronizedPin(CyClockInfoDIG_SIG clkInfo, CyP35ClockModel clkModel)
        {
            var pinSrc = clkModel.pvt_GetClockById(clkInfo.SrcClkID);
            var pinName = DB.NameMgr.FindName(pinSrc.NetlistName);
            var pinSig = m_rtl.SigMgr.Locate(pinName);

            if (pinSig != null && pinSig.Source != null)
            {
                var comp = pinSig.Source.Comp;
                var syncProp = comp.PropSet.Locate("input_sync");
                string syncString = syncProp != null ? syncProp.GetAs<CyName>().Value : "";
                // Negative offsets are clamped to 0. Example: with input_sync '0100', offset 1
                // reads '1' and warns, while offset 3 reads '0' and does not. An absent property
                // gives an empty string, which never matches because the length check fails.
                int srcOffset = Math.Max(0, pinSig.Source.Offset);
                var grp = comp.CompDef as CyCompDefP3PinGroupRtl;
                bool typeIsBidir = grp != null && pinSig.Source.PortDef == grp.FB
	                && srcOffset < syncString.Length && syncString[srcOffset] == '1';

                if (typeIsBidir)
                {
                    mpr.MasterClkSourcedFromSyncedPin(CyFitter.DsFitMsgMgr, m_appName, (string)comp.Name);
                }
            }
        }


        /// <summary>
        /// Removes direct-connect (pass-through) clocks. For each such clock it follows the chain
        /// of direct connections to the final source, moves every load of the pass-through signal
        /// onto that source's signal, and drops the pass-through. Any change to m_clkInfos breaks
        /// out of the foreach and restarts the scan, until a full pass changes nothing.
        /// </summary>
        protected override void EliminateDirectClocks()
        {
            CyDWRMgr dwrMgr = DB.DWRMgr;
            CyP35ClockModel clkModel = dwrMgr.GetResourceModel<CyP35ClockModel>(CyResourceType.eClock);

            bool again = true;

            while (again)
            {
                // ix tracks the foreach position so that RemoveAt can drop the current entry.
                int ix = -1;
                again = false;

                foreach (CyMapperClockInfo cInfo in m_clkInfos)
                {
                    ++ix;

                    // Entries without a clock control cell have nothing to eliminate.
                    if (cInfo.ClkCell == null) continue;

                    
                    var q = cInfo.Info as CyClockInfoNamedSource;
                    if (q == null || !q.DirectConnect) continue;

                    var dcClkInfo = clkModel.pvt_GetClockById(q.SrcClkID);
                    var dcSrc = dcClkInfo as CyClockInfoNamedSource;

                    // Follows the direct-connect links. If a link points to an ID the model can't
                    // resolve, the last resolvable named source is used as the final source.
                    while (dcSrc != null && dcSrc.DirectConnect)
                    {
                        dcClkInfo = clkModel.pvt_GetClockById(dcSrc.SrcClkID);
                        if (dcClkInfo == null)
                        {
                            dcClkInfo = dcSrc;
                            break;
                        }
                        dcSrc = dcClkInfo as CyClockInfoNamedSource;
                    }

                    switch (dcClkInfo.Scope)
                    {
                        // Only three specific built-in clocks are accepted as the final source of
                        // a pass-through. Any other built-in source is reported as an invalid
                        // direct clock.
                        case CyClockScope.Builtin:
                            if (dcClkInfo == clkModel.pvt_GetClockById("75C2148C-3656-4d8a-846D-0CAE99AB6FF7") ||
                                dcClkInfo == clkModel.pvt_GetClockById("EC9D9168-D68F-4573-AC21-F93D3BF005CD") ||
                                dcClkInfo == clkModel.pvt_GetClockById("315365C3-2E3E-4f04-84A2-BB564A173261"))
                            {
                                // Looks up the mapper entry of the final source clock so its
                                // output signal can replace the pass-through signal.
                                foreach (CyMapperClockInfo ci in m_clkInfos)
                                {
                                    if (ci.Info == dcClkInfo)
                                    {
                                        CySignal curClkSig = cInfo.OutSignal;
                                        CySignal newClkSig = ci.OutSignal;

                                        // For the last of the three IDs, the info is treated as
                                        // CyClockInfoILO. The replacement is then the block's
                                        // output for the selected oscillator rather than the
                                        // entry's own signal.
                                        if (dcClkInfo == clkModel.pvt_GetClockById("315365C3-2E3E-4f04-84A2-BB564A173261"))
                                        {
                                            switch ((dcClkInfo as CyClockInfoILO).Oscillator)
                                            {
                                                case CyILOOscillator.ILO_100kHz:
                                                    newClkSig = ClockCell.GetClk100k();
                                                    break;

                                                case CyILOOscillator.ILO_33kHz:
                                                    newClkSig = ClockCell.GetClk32k();
                                                    break;

                                                case CyILOOscillator.ILO_1kHz:
                                                    newClkSig = ClockCell.GetClk1k();
                                                    break;
                                            }
                                        }
                                        // Each step moves the first load off curClkSig, either
                                        // through the macrocell's ReplaceInput or by reassigning
                                        // the port. The target count shrinks this way until no
                                        // loads are left.
                                        while (curClkSig.NumTargets > 0)
                                        {
                                            CyPort port = curClkSig.Targets[0];

                                            if (port.Comp is CyPkMacroCell)
                                            {
                                                (port.Comp as CyPkMacroCell).ReplaceInput(curClkSig, newClkSig, true);
                                            }
                                            else
                                            {
                                                port.Signal = newClkSig;
                                            }
                                        }
                                        // Once it has no loads, the pass-through's clock control
                                        // cell is destroyed and its entry removed. Setting again
                                        // forces a fresh scan, because the list has just changed.
                                        DestroyComp(cInfo.ClkCell);
                                        m_rpt.WriteLine("Assigning clock {0} to clock {1} because it is a pass-through",
                                            q.DisplayName, dcClkInfo.DisplayName);
                                        m_clkInfos.RemoveAt(ix);
                                        again = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                mpr.InvalidDirectClock(CyFitter.DsFitMsgMgr, m_appName, q.DisplayName);
                            }
                            break;
                        case CyClockScope.Digital:
                            // Digital final sources are handled by the base helper, which reports
                            // whether it changed the list.
                            again |= _eliminateDirectClock(again, ix, cInfo, q, dcClkInfo);
                            break;
                        case CyClockScope.Analog:
                            break;
                        case CyClockScope.MasterClockSource:
                            break;
                    }

                    // Leaves the foreach as soon as the list may have changed.
                    if (again) break;
                }
            }
        }

        /// <summary>
        /// Returns the fastest clock feeding the low-power acknowledge UDB signal of the first LCD
        /// control cell that has one, or null if there is no such cell. CreateGlobalClocks reserves
        /// digital global position 0 for the clock returned here.
        /// </summary>
        private CyP35ClockInfo GetSegLcdClock()
        {
            CyP35ClockInfo retval = null;

            var comps = m_mapped.CompMgr;

            foreach (var comp in comps)
            {
                if (comp.CompDef == CompDefLcdCtrlCell)
                {
                    CyPkLcdCtrlCell c = comp as CyPkLcdCtrlCell;

                    if (c.LpAckUdb != null)
                    {
                        retval = FindRootClock( c.LpAckUdb );
                        break;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Turns the registered clock dividers into global clocks. Pass 0 places clocks marked
        /// PreAssigned and pass 1 places Automatic ones, each at the next free position of its
        /// domain. Manual placements are skipped here and remain in m_clkInfos until the list is
        /// cleared at the end.
        /// </summary>
        protected override void CreateGlobalClocks()
		{
            CyApp app = CyApp.GetCurrentApp();
            var chip = (CyP3Chip)m_mapped.Chip;
		    CyPrintStyle style = new CyPrintStyle();
			style.IncrIndent();

			//eliminate outside dependencies; only references to other divisors or inputs should remain
			ReEstablishClockSources();

			EliminateDirectClocks();
			ReorderClocks();
            AbsorbAtClockTerminals();
			AbsorbAtClockEnableTerminals();
			AbsorbAtResetTerminals();

            // The segment LCD clock is looked up only after the removal, reordering and absorption
            // steps above have run on m_clkInfos.
            CyP35ClockInfo segLcdClock = GetSegLcdClock();

			// This is a two-pass process. First, handle all clocks that must be preassigned
			var bookmark = new CyBookmarkWriter(m_rpt);
			bookmark.WriteStart("Global Clock Selection");
            for (int pass = 0; pass < 2; ++pass)
            {
                for (int ix = 0; ix < m_clkInfos.Count; ++ix)
                {
                    var mInfo = m_clkInfos[ix];
                    if (mInfo.ClkCell == null) { continue; }
                    CyP35ClockInfo clkInfo = mInfo.Info as CyP35ClockInfo;

                    bool isDigital = clkInfo.Domain == CyClockDomains.Digital;
                    string type = isDigital ? "Digital" : "Analog ";
                    // When a segment LCD clock exists, the digital search starts at position 1,
                    // because that clock alone takes position 0. The analog search always starts
                    // at 0. Example: with segLcdClock set and positions 1 and 2 in use, the next
                    // digital clock goes to 3.
                    int firstAvailable = isDigital && segLcdClock != null ? 1 : 0;
                    CyClockPlacement placement = clkInfo.DefaultPlacement;

                    switch (placement)
                    {
                        case CyClockPlacement.PreAssigned:
                            if (pass == 0)
                            {
                                int pos;
                                int max;
                                if (clkInfo != segLcdClock)
                                {
                                    // When no position is free, an out-of-clocks error reports the
                                    // domain's limit. The clock stays in the list without a global
                                    // position.
                                    if (!FindNextAvailableGlobalClockPosition(isDigital, firstAvailable, out pos, out max))
                                    {
                                        mpr.OutOfGlobalClocks(CyFitter.DsFitMsgMgr, app.ExecutableName, clkInfo.DisplayName, max, type);
                                        break;
                                    }
                                }
                                else
                                {
                                    // The segment LCD clock is forced to position 0 without
                                    // checking whether that position is free.
                                    pos = 0;
                                }
                                
                                CyPrintStyle.PrintIndent(m_rpt, style);
                                m_rpt.WriteLine("{0} Clock {1}: Forced-assignment of clock '{2}'. Fanout={3}, Signal={4}",
                                    type, pos, clkInfo.DisplayName, mInfo.OutSignal.NumTargets, mInfo.OutSignal.Name.Value);

                                AssignGlobalClock(mInfo, isDigital, ix, pos);
                                --ix;  // AssignGlobalClocks() removes this one from m_clkInfos, so make sure we don't skip one
                            }
                            break;
                        case CyClockPlacement.Automatic:
                            if (pass == 1)
                            {
                                int pos;
                                int max;
                                if (clkInfo != segLcdClock)
                                {
                                    if (!FindNextAvailableGlobalClockPosition(isDigital, firstAvailable, out pos, out max))
                                    {
                                        mpr.OutOfGlobalClocks(CyFitter.DsFitMsgMgr, app.ExecutableName, clkInfo.DisplayName, max, type);
                                        break;
                                    }
                                }
                                else
                                {
                                    // The same rule as in pass 0: the segment LCD clock takes
                                    // position 0 and every other clock takes the next free slot.
                                    pos = 0;
                                }

                                CyPrintStyle.PrintIndent(m_rpt, style);
                                m_rpt.WriteLine("{0} Clock {1}: Automatic-assigning  clock '{2}'. Fanout={3}, Signal={4}",
                                    type, pos, clkInfo.DisplayName, mInfo.OutSignal.NumTargets, mInfo.OutSignal.Name.Value);

                                AssignGlobalClock(mInfo, isDigital, ix, pos);
                                --ix;  // AssignGlobalClocks() removes this one from m_clkInfos, so make sure we don't skip one
                            }
                            break;
                        case CyClockPlacement.ManualSoftRequirement:
                            break;
                        case CyClockPlacement.ManualHardRequirement:
                            break;
                    }
                }
            }

			// now rewire the div signals the global clocks dsiDigDiv/dsiAnaDiv
			for(int i = 0; i <= DB.MappedDesign.Chip.Params.NumDigitalClocks; ++ i)
			{
				CyPortDef portDef = ClockCell.MyCompDef.DsiDigDiv;
				this.ReWireDiv(i,portDef);
			}
			for(int i = 0; i <= DB.MappedDesign.Chip.Params.NumAnalogClocks; ++ i)
			{
				CyPortDef portDef = ClockCell.MyCompDef.DsiAnaDiv;
				this.ReWireDiv(i,portDef);
			}

			// The bus clock's routed uses move from its global signal to its _local signal, in the
			// same way as for each assigned divider.
			MigrateRoutedClocks(true, ClockCell.BusInfo.DisplayName,
				ClockCell.GetClkBusGlb(), ClockCell.GetClkBus());

			// All entries are dropped here, including any left unplaced, so later code sees an
			// empty clock list.
			m_clkInfos.Clear();

            // Crystal pins are reserved only for the crystals that are enabled in the clock
            // configuration.
            if (ClockCell.XTALInfo.Enabled)
            {
                chip.BurnMhzXtalPins();
            }
            if (ClockCell.WatchXTALInfo.Enabled)
            {
                chip.BurnKhzXtalPins();
            }
			bookmark.WriteEnd();
		}

		/// <summary>
		/// Handles the divider input at index ix of port pDef. If the signal there is driven by a
		/// global digital, analog or analog-digital output of the clock block, it is replaced by
		/// that block's matching local signal. A signal with no driver is reported as a bad clock
		/// source, and an empty slot is left alone.
		/// </summary>
		private void ReWireDiv(int ix, CyPortDef pDef)
		{
			CySignal currSig = ClockCell.GetSignal(pDef, ix);
			if(currSig != null && currSig.Source != null)
			{
				// If the source is a global divider,
				// then make the neccesary adjustments for unified placements.
				if(currSig.Source.PortDef == ClockCell.MyCompDef.DclkGlb)
				{
					// A negative index means the signal is not at any position of the global port.
					// This is reported, and the slot is left unchanged.
					int i = ClockCell.GetDclkGlbIdx(currSig);
					if(i < 0)
					{
						CyApp app = CyApp.GetCurrentApp();
						mpr.BadClockSource(CyFitter.DsFitMsgMgr, app.ExecutableName,  (string)currSig.Name);
						return;
					}
					CySignal newSig = ClockCell.GetSignal(ClockCell.MyCompDef.Dclk, i);
					ClockCell.SetSignal(newSig, pDef, ix);
				}
				else if(currSig.Source.PortDef == ClockCell.MyCompDef.AclkGlb)
				{
					int i = ClockCell.GetAclkGlbIdx(currSig);
					if(i < 0)
					{
						CyApp app = CyApp.GetCurrentApp();
						mpr.BadClockSource(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)currSig.Name);
						return;
					}
					CySignal newSig = ClockCell.GetSignal(ClockCell.MyCompDef.Aclk, i);
					ClockCell.SetSignal(newSig, pDef, ix);
				}
				else if(currSig.Source.PortDef == ClockCell.MyCompDef.ClkADigGlb)
				{
					int i = ClockCell.GetClkADigGlbIdx(currSig);
					if(i < 0)
					{
						CyApp app = CyApp.GetCurrentApp();
						mpr.BadClockSource(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)currSig.Name);
					}
					CySignal newSig = ClockCell.GetSignal(ClockCell.MyCompDef.ClkADig, ix);
					ClockCell.SetSignal(newSig, pDef, ix);
				}
			}
			else if (currSig != null && currSig.Source == null)
			{
				CyApp app = CyApp.GetCurrentApp();
				mpr.BadClockSource(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)currSig.Name);
			}
		}

        /// <summary>
        /// Binds one clock entry to global position pos. The entry's clock control cell is
        /// destroyed and the entry is removed from m_clkInfos at clkIx, so the caller must step its
        /// index back. The output becomes the global signal at pos, a new _local signal takes the
        /// matching local port, and the divider info is stored on the clock block.
        /// </summary>
        private void AssignGlobalClock(CyMapperClockInfo mInfo, bool isDigital, int clkIx, int pos)
        {
            CyName uniqueName;
            CySignal localClkSig;

			CySignal currSig = null;
			CySignal adigLocalClkSig = null;
			CyP3CompDefClockBlockCell defn = ClockCell.MyCompDef;

            if (mInfo.ClkCell != null)
            {
                DestroyComp(mInfo.ClkCell); // The old clock cell; replaced with a pseudo sig
            }
                    
            m_clkInfos.RemoveAt(clkIx);

            if (isDigital)
            {
                // Digital: one global/local signal pair, recorded as CyP3ClockDivInfo at pos.
                ClockCell.SetSignal(mInfo.OutSignal, defn.DclkGlb, pos);

                mInfo.OutSignal.MakeDigitalGlobalClock(pos);
                uniqueName = CreateUniqueName(mInfo.OutSignal, "_local");

                localClkSig = m_mapped.SigMgr.Create(uniqueName, CySignalType.eDIGITAL);
                ClockCell.SetSignal(localClkSig, defn.Dclk, pos);

                CyP3ClockDivInfo divInfo = new CyP3ClockDivInfo(
                    mInfo.InSignal, mInfo.OutSignal, localClkSig, mInfo.Info as CyP35ClockInfo);
                
                ClockCell.SetDigitalClockInfo(pos, divInfo);
            }
            else
            {
                // Analog: besides the global/local pair, an analog-digital global signal is used,
                // either the entry's own or a new _adig signal. It gets its own _local copy, and
                // all of it is recorded in CyP3AnalogClockDivInfo.
                ClockCell.SetSignal(mInfo.OutSignal, defn.AclkGlb, pos);
                mInfo.OutSignal.MakeAnalogGlobalClock(pos);

                uniqueName = CreateUniqueName(mInfo.OutSignal, "_local");
                localClkSig = m_mapped.SigMgr.Create(uniqueName, CySignalType.eDIGITAL);
                ClockCell.SetSignal(localClkSig, defn.Aclk, pos);

                currSig = mInfo.ADigOutSignal;
                if (currSig == null)
                {
                    uniqueName = CreateUniqueName(mInfo.OutSignal, "_adig");
                    currSig = m_mapped.SigMgr.Create(uniqueName, CySignalType.eDIGITAL);
                }
                ClockCell.SetSignal(currSig, defn.ClkADigGlb, pos);
                uniqueName = CreateUniqueName(currSig, "_local");
                adigLocalClkSig = m_mapped.SigMgr.Create(uniqueName, CySignalType.eDIGITAL);
                ClockCell.SetSignal(adigLocalClkSig, defn.ClkADig, pos);
                CyP3AnalogClockDivInfo divInfo = new CyP3AnalogClockDivInfo(
                    mInfo.InSignal, mInfo.OutSignal, localClkSig, currSig, adigLocalClkSig, mInfo.Info as CyP35ClockInfo);

                ClockCell.SetAnalogClockInfo(pos, divInfo);
            }

            int junk;
            // The divider input is bound to the position's DSI divider port only when it is not
            // already one of the system divider inputs.
            if ( !ClockCell.IsSystemClockDividerInput(mInfo.InSignal, out junk) )
            {
                ClockCell.SetSignal(mInfo.InSignal, isDigital ? defn.DsiDigDiv : defn.DsiAnaDiv, pos);
            }
            
            // Routed loads move from the global output to the local one. The analog-digital pair
            // is migrated too when the entry had its own.
            MigrateRoutedClocks(isDigital, mInfo.Info.DisplayName, mInfo.OutSignal, localClkSig);

            if (mInfo.ADigOutSignal != null)
            {
                MigrateRoutedClocks(isDigital, mInfo.Info.DisplayName, mInfo.ADigOutSignal, adigLocalClkSig);
            }
        }

		
		
		/// <summary>
		/// Determines the position of the next available global clock (if any), stored in <paramref name="pos"/>.
		/// Also (regardless of success) returns the maximum region for the <paramref name="isDigital"/> flavor of clock.
		/// </summary>
		private bool FindNextAvailableGlobalClockPosition(bool isDigital, int firstAvailable, out int pos, out int max)
		{
			CyP3CompDefClockBlockCell defn = ClockCell.MyCompDef;
				
			CyPortDef portDef;
			if(isDigital)
			{
				portDef = defn.DclkGlb;
				max = ChipParams.NumDigitalClocks;
			}
			else
			{
				portDef = defn.AclkGlb;
				max = ChipParams.NumAnalogClocks;
			}

			// Stops at the first empty global port slot from firstAvailable upward. Example: with
			// max 8, firstAvailable 0 and slots 0–2 filled, it yields pos 3 and true. If every
			// slot is filled, pos ends at 8 and the result is false.
			for (pos = firstAvailable;  pos < max;  ++pos)
			{
				if(ClockCell.GetSignal(portDef, pos) == null ) break;
			}

			return pos < max;
		}

		/// <summary>
		/// Trace back to the source driver of this signal.  If it is a clock
		/// block component, return the CyPkClockCtrlCell associated.  Otherwise,
		/// use other means to determine the driver.
		/// </summary>
		/// <param name="sig">The signal to follow</param>
		/// <returns>The corrisponding ClockInfo</returns>
		private CyP35ClockInfo FindRootClock(CySignal sig)
        {
            CyP35ClockInfo fastest = null;

            // A breadth-first walk from the signal's root drivers. visitedDrivers keeps a cell
            // from being expanded twice when clock paths rejoin.
            var drivers = FindRootDrivers(sig);
            var ancesters = new CyVector<ICyClockInfoQuery>();
            var visitedDrivers = new CyDictionary<CyPkCell, bool>();

            while (drivers.Count > 0)
            {
                var driver = drivers[0];
                drivers.RemoveAt(0);

                bool visited = false;
                if (!visitedDrivers.TryGetValue( driver, out visited ))
                {
                    visitedDrivers[driver] = true;

                    // For a clocked cell, each clock signal driven by a registered clock control
                    // cell adds that cell's clock as an ancestor. A clock signal driven by any
                    // other cell queues that driver for further tracing.
                    if (driver is ICyPkClkdItem)
                    {
                        CySet<CySignal> clkSigs = new CySet<CySignal>();
                        (driver as ICyPkClkdItem).GatherClockSignals(clkSigs, false);
    			
                        foreach( CySignal clkSig in clkSigs )
                        {
                            if (clkSig != null && clkSig.Source != null)
                            {
                                var found = false;
                                foreach( CyMapperClockInfo clkInfo in m_clkInfos )
                                {
                                    if (clkInfo.ClkCell == clkSig.Source.Comp)
                                    {
                                        ancesters.Add( clkInfo.Info );
                                        found = true;
                                    }
                                }

                                if (!found && !visitedDrivers.TryGetValue( clkSig.Source.Comp as CyPkCell, out visited ))
                                {
                                    drivers.Add( clkSig.Source.Comp as CyPkCell );
                                }
                            }
                        }
                    }
                    else if (driver is CyPkIOCell && (driver as CyPkIOCell).InSyncNeeded)
                    {
                        ancesters.Add( ClockCell.BusInfo );
                    }
		        }
            }

			// iterate over all ancesters to find the fastest one,
			// as that is our clock rate.
            foreach (CyP35ClockInfo ancesterInfo in ancesters)
            {
                // Because the comparison is strict, ties keep the earlier ancestor. Example:
                // ancestors at 12 MHz and then 24 MHz give 24 MHz. With no ancestors, the result
                // stays null.
                if (fastest != null)
                {
                    if (CyFrequency.PeriodToFreq( fastest.ActualPeriod ).FreqValue <
                        CyFrequency.PeriodToFreq( ancesterInfo.ActualPeriod ).FreqValue)
                    {
                        fastest = ancesterInfo;
                    }
                }
                else
                {
                    fastest = ancesterInfo;
                }
            }

            return fastest;
		}
        #endregion

        #region Verification and Fixup
		/// <summary>
		/// Adds the component types checked in RunPlatformVerification to those the base class
		/// verifies. Matching is by exact definition name.
		/// </summary>
		protected override bool IsCompTypeVerified(CyCompDef def)
		{
			string name = def.Name;
			return (name == "vidaccell" ||
				name == "decimatorcell" ||
				name == "timercell" ||
				name == "sarcell" ||
				name == "interrupt" ||
                name == "drqcell" ||
				name == "lcdctrlcell" ||
				name == "dsmodcell" ||
                name == "usbcell" ||
                name == "iocell" ||
			    name == "vrefcell" || base.IsCompTypeVerified(def));
		}

		/// <summary>
		/// Runs the base checks, then the routed clock source check, then each type-specific check
		/// only when the design contains that component type. Findings are reported through the
		/// message managers; nothing is returned or aborted here.
		/// </summary>
		protected override void RunPlatformVerification(CyDictionary<CyCompDef, CyVector<CyComp>> compLists)
		{
			base.RunPlatformVerification(compLists);

			VerifyRoutedBuiltinClockSources();
			

			if (compLists.ContainsKey(CompDefVidacCell))
			{
				VerifyVIDACData(compLists[CompDefVidacCell]);
			}
			if (compLists.ContainsKey(CompDefDecimatorCell))
			{
				VerifyDecimatorClocks(compLists[CompDefDecimatorCell]);
			}
			if (compLists.ContainsKey(CompDefTimerCell))
			{
				VerifyTimerClocks(compLists[CompDefTimerCell]);
			}
            if(compLists.ContainsKey(CompDefSarCell))
            {
                VerifySARInterrupt(compLists[CompDefSarCell]);
            }
            if(compLists.ContainsKey(CompDefInterruptCell))
            {
                VerifyIRQDMAEdgeTypes(compLists[CompDefInterruptCell]);
            }
            if (compLists.ContainsKey(CompDefDrqCell))
            {
                VerifyIRQDMAEdgeTypes(compLists[CompDefDrqCell]);
            }
			if (compLists.ContainsKey(CompDefLcdCtrlCell))
			{
				VerifyLCDVersion(compLists[CompDefLcdCtrlCell]);
			}
			if (compLists.ContainsKey(CompDefDsModCell))
			{
				VerifyDsModConnection(compLists[CompDefDsModCell]);
			}
            if (compLists.ContainsKey(CompDefUsbCell))
            {
                VerifyUSBRules(compLists[CompDefUsbCell]);
            }

            // This check runs when either side of the decimator/modulator pair is present. A
            // decimator fed by some other block is therefore reported even when the design has no
            // modulator.
            if (compLists.ContainsKey(CompDefDecimatorCell) || compLists.ContainsKey(CompDefDsModCell))
            {
                VerifyFFConnections(compLists);
            }

			if (compLists.ContainsKey(CompDefVrefCell))
			{
				VerifyVrefConnections(compLists[CompDefVrefCell]);
			}
		}

		/// <summary>
		/// Checks decimator-to-modulator wiring in both directions. Each of a decimator's 4 data
		/// bits must be driven by a modulator's data output at the same index, and its clock input
		/// by that modulator's decimator clock. Each modulator data or clock output must feed
		/// exactly one target, which must be the matching decimator input.
		/// </summary>
		private void VerifyFFConnections(CyDictionary<CyCompDef, CyVector<CyComp>> compLists)
		{
			CySignal sig;
			CyVector<CyComp> comps;
			bool bInvalid;
			CyApp app = CyApp.GetCurrentApp();

			if(compLists.TryGetValue(CompDefDecimatorCell, out comps))
			{
				foreach(CyComp comp in comps)
				{
					bInvalid = false;
					for(int i = 0; i < 4; ++i)
					{
						sig = comp.GetSignal(CompDefDecimatorCell.Moddat, i);

						if (sig != null && sig.Source != null)
						{
							var dsmForDecimatorComp = sig.Source.Comp;
							// Once a bit fails, bInvalid stays true, and a source of another type
							// sets it outright. Example: if bit 2 is driven by a modulator's bit 1
							// output, it differs from that modulator's bit 2 signal, so one error
							// is reported for the decimator.
							bInvalid = (dsmForDecimatorComp.CompDef == CompDefDsModCell ? bInvalid | (sig != dsmForDecimatorComp.GetSignal(CompDefDsModCell.Moddat, i)) : true);
						}
					}

					if (bInvalid)
					{
						mpr.InvalidFixedFunctionConnection(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)comp.Name,
							CompDefDecimatorCell.Moddat.Name, CompDefDsModCell.Name, CompDefDsModCell.Moddat.Name);
					}

					// The clock check reuses bInvalid but sets it afresh and reports on its own.
					sig = comp.GetSignal(CompDefDecimatorCell.Aclock);
					if (sig != null && sig.Source != null)
					{
						var deciClock = sig.Source.Comp;
						bInvalid = (deciClock.CompDef == CompDefDsModCell ? sig != deciClock.GetSignal(CompDefDsModCell.DecClock) : true);
						if (bInvalid)
						{
							mpr.InvalidFixedFunctionConnection(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)comp.Name,
								CompDefDecimatorCell.Aclock.Name, CompDefDsModCell.Name, CompDefDsModCell.DecClock.Name);
						}
					}
				}
			}	

			if(compLists.TryGetValue(CompDefDsModCell, out comps))
			{
				foreach(CyComp comp in comps)
				{
					bInvalid = false;
					for(int i = 0; i < 4; ++i)
					{
						sig = comp.GetSignal(CompDefDsModCell.Moddat, i);
						if (sig != null && sig.Targets.Count > 0)
						{
							var decForDSMComp = sig.Targets[0].Comp;
							bInvalid = (decForDSMComp.CompDef == CompDefDecimatorCell ? bInvalid | (sig != decForDSMComp.GetSignal(CompDefDecimatorCell.Moddat, i)) : true);
							// More than one target on a modulator output is invalid even when the
							// first target matches.
							if (sig.Targets.Count > 1)
							{
								bInvalid = true;
							}
						}
					}

					if (bInvalid)
					{
						mpr.InvalidFixedFunctionConnection(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)comp.Name,
							CompDefDsModCell.Moddat.Name, CompDefDecimatorCell.Name, CompDefDecimatorCell.Moddat.Name);
					}

					sig = comp.GetSignal(CompDefDsModCell.DecClock);
					if (sig != null && sig.Targets.Count > 0)
					{
						var decForDSMComp = sig.Targets[0].Comp;
						bInvalid = (decForDSMComp.CompDef == CompDefDecimatorCell ? sig != decForDSMComp.GetSignal(CompDefDecimatorCell.Aclock) : true);
						if (sig.Targets.Count > 1)
						{
							bInvalid = true;
						}

						if (bInvalid)
						{
							mpr.InvalidFixedFunctionConnection(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)comp.Name,
								CompDefDsModCell.DecClock.Name, CompDefDecimatorCell.Name, CompDefDecimatorCell.Aclock.Name);
						}
					}
				}
			}
		}

		/// <summary>
		/// For each of the 8 data bit positions, all VIDAC cells that connect that bit must use the
		/// same signal, and one error is reported per conflicting bit. Example: two VIDACs with bit
		/// 3 on signals A and B give an error for '3'. If one uses A and the other leaves bit 3
		/// open, there is no error.
		/// </summary>
		private void VerifyVIDACData(CyVector<CyComp> dacs)
		{
			if (dacs.Count > 0)
			{
				for (int ix = 0; ix < 8; ++ix)
				{
					CySignal hit = null;
					bool failed = false;
					for (int jy = 0; jy < dacs.Count; ++jy)
					{
						CySignal dataSig = dacs[jy].GetSignal(CompDefVidacCell.Data, ix);
						if (dataSig != null)
						{
							if (hit != null && hit != dataSig)
							{
								failed = true;
								break;
							}
							else if (hit == null)
							{
								hit = dataSig;
							}
						}
					}
					if(failed)
					{
						CyApp app = CyApp.GetCurrentApp();
						mpr.InvalidVidacData(CyFitter.DsFitMsgMgr, app.ExecutableName, ix.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Uses the first of the 4 data bits that has a driver. If that driver is a modulator, the
		/// decimator's clock must be the modulator's decimator clock signal. Decimators with no
		/// driven data bit are not checked.
		/// </summary>
		private void VerifyDecimatorClocks(CyVector<CyComp> decimators)
		{
			foreach (CyComp decimatorComp in decimators)
			{
				CySignal modDatSig = null;
				for (int ix = 0; ix < 4; ++ix)
				{
					modDatSig = decimatorComp.GetSignal(CompDefDecimatorCell.Moddat, ix);
					if (modDatSig != null && modDatSig.Source != null)
					{
						break;
					}
					else
					{
						modDatSig = null;
					}
				}

				if (modDatSig != null)
				{
					var src = modDatSig.Source.Comp;
					if (src.CompDef == CompDefDsModCell)
					{
						var modClkSig = src.GetSignal(CompDefDsModCell.DecClock);
						var decClkSig = decimatorComp.GetSignal(CompDefDecimatorCell.Aclock);
						if (modClkSig != decClkSig)
						{
							var app = CyApp.GetCurrentApp();
							mpr.InvalidDecimatorClock(CyFitter.DsFitMsgMgr, app.ExecutableName, decimatorComp.Name.Value, src.Name.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks that the clock block's routed inputs have drivers. When one specific built-in
		/// clock is enabled, its DSI digital divider input must be bound and driven. A bound global
		/// divider input must be driven. Any non-built-in clock entry whose input signal has no
		/// driver is reported.
		/// </summary>
		private void VerifyRoutedBuiltinClockSources()
		{
			CyDWRMgr dwrMgr = DB.DWRMgr;
			CyP35ClockModel clkModel = dwrMgr.GetResourceModel<CyP35ClockModel>(CyResourceType.eClock);

			if (ClockCell != null)
			{
				CyP35ClockInfo clkInfo = clkModel.pvt_GetClockById("1F7CF08C-1B36-4851-9441-035049A4211B");
				if (clkInfo.Enabled)
				{
					CySignal aSig = ClockCell.GetDsiClkinDiv();
					if (aSig == null)
					{
						CyApp app = CyApp.GetCurrentApp();
						mpr.UnassignedDsiClkIn(CyFitter.DsFitMsgMgr, app.ExecutableName, clkInfo.NetlistName);
					}
					else if (aSig.Source == null)
					{
						CyApp app = CyApp.GetCurrentApp();
						mpr.InvalidDsiClkIn(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)aSig.Name, clkInfo.NetlistName);
					}
				}
			}

			CySignal dsiGlbDivSig = ClockCell.GetDsiGlbDiv();
			if (dsiGlbDivSig != null && dsiGlbDivSig.Source == null)
			{
				CyApp app = CyApp.GetCurrentApp();
				mpr.InvalidDsiGlbDiv(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)dsiGlbDivSig.Name);
			}

			foreach( var cInfo in m_clkInfos )
			{
				if (cInfo.InSignal != null && cInfo.InSignal.Source == null && cInfo.Info.Scope != CyClockScope.Builtin)
				{
					CyApp app = CyApp.GetCurrentApp();
					mpr.InvalidRoutedDividerSource(CyFitter.DsFitMsgMgr, app.ExecutableName, cInfo.Info.NetlistName, (string)dsiGlbDivSig.Name);
				}
			}
		}

		/// <summary>
		/// Each timer's clock must be a global clock. A global clock other than the bus clock must
		/// also be synchronous and must not be faster than or equal to the bus clock. Example: with
		/// the bus at 24 MHz, a 48 MHz timer clock has the shorter period and is reported as too
		/// fast. A divider at exactly 24 MHz draws TimerClockMustBeBcForBcFreq.
		/// </summary>
		private void VerifyTimerClocks(CyVector<CyComp> timers)
		{
			foreach (CyComp timerCmp in timers)
			{
				var tmr = timerCmp as CyPkTimerCell;
				// Components that are not timer cells are skipped.
				if (tmr == null) continue;

				
				CyPolarity outPolarity;
				var clk = tmr.GetClock(out outPolarity);

				if (clk == null || !clk.IsGlobalClock)
				{
					var app = CyApp.GetCurrentApp();
					mpr.InvalidTimerClock(CyFitter.DsFitMsgMgr, app.ExecutableName, tmr.Name.Value);
				}
				else if (clk != null && clk.IsGlobalClock && clk != m_clkCell.GetClkBusGlb())
				{
					double tmrPeriod = ClockCell.GetClockInfo(clk.Source).ActualPeriod;
					double busPeriod = ClockCell.BusInfo.ActualPeriod;

					if( !ClockCell.IsClockSynchronous( clk.Source ))
					{
						var app = CyApp.GetCurrentApp();
						mpr.TimerClockAsync(CyFitter.DsFitMsgMgr, app.ExecutableName, ClockCell.GetClockInfo( clk.Source ).DisplayName, tmr.Name.Value );
					}
					else if (tmrPeriod < busPeriod)
					{
						var app = CyApp.GetCurrentApp();
						mpr.TimerClockTooFast(CyFitter.DsFitMsgMgr, app.ExecutableName,
							CyFrequency.PeriodToFreq(tmrPeriod).ToString(),
							ClockCell.GetClockInfo( clk.Source ).DisplayName,
							tmr.Name.Value,
							CyFrequency.PeriodToFreq(busPeriod).ToString());
					}
					else if (tmrPeriod == busPeriod)
					{
						var app = CyApp.GetCurrentApp();
						mpr.TimerClockMustBeBcForBcFreq(CyFitter.DsFitMsgMgr, app.ExecutableName,
							CyFrequency.PeriodToFreq(tmrPeriod).ToString(),
							tmr.Name.Value);
					}
				}
			}
		}

        /// <summary>
        /// A SAR interrupt output must not be an external pin and may only feed interrupt cells
        /// whose type is not BUILTIN. Any other target flags the SAR with a single error. SARs
        /// whose interrupt is unconnected are skipped.
        /// </summary>
        private void VerifySARInterrupt(CyVector<CyComp> sars)
        {
            foreach (CyComp sarComp in sars)
            {
                bool failed = false;
                CyPkSarCell sar = sarComp as CyPkSarCell;

                if (sar != null)
                {
                    CySignal intSig = sar.GetSignal(CompDefSarCell.Interrupt);

                    if (intSig == null)
                        continue;

                    //see if pin -- this is an FB only pin
                    if(intSig.IsExternalPin)
                        failed = true;

                    foreach (CyPort port in intSig.Targets)
                    {
                        CyComp comp = port.Comp;

                        if (comp == null)
                            continue;

                        CyCompDef compDef = comp.CompDef;

                        if (compDef != CompDefInterruptCell)
                            failed = true;
                        else if ((int)(comp as CyPkInterruptCell).IntType == (int)CyPkInterruptCell.InterruptType.BUILTIN)
                            failed = true;
                    }
                }

                if (failed)
                {
                    CyApp app = CyApp.GetCurrentApp();
                    mpr.InvalidSarIrqConnection(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)sarComp.Name);
                }
            }
        }

        /// <summary>
        /// An AUTODETECT interrupt is accepted only when its source is a CyPkFFBCell or a logical
        /// port, and an AUTODETECT DRQ only when its source is a CyPkFFBCell. Other driven sources
        /// draw a warning; undriven ones are not checked. Each component is tried as both kinds,
        /// and the null cast skips the kind it is not.
        /// </summary>
        private static void VerifyIRQDMAEdgeTypes(CyVector<CyComp> comps)
        {
            foreach (CyComp comp in comps)
            {
                var intCell = comp as CyPkInterruptCell;
                var drqCell = comp as CyPkDrqCell;

                if (intCell != null && intCell.IntType == CyPkInterruptCell.InterruptType.AUTODETECT &&
                    intCell.Interrupt != null && intCell.Interrupt.Source != null &&
                    !(intCell.Interrupt.Source.Comp is CyPkFFBCell) &&
                    !(intCell.Interrupt.Source.Comp is CyPkLogicalPort))
                {
                    var app = CyApp.GetCurrentApp();
                    pft.CantDetectIRQEdgeType(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)intCell.Name);
                }
                if (drqCell != null && drqCell.DrqType == CyPkDrqCell.DrqEdgeType.AUTODETECT &&
                    drqCell.Drq != null && drqCell.Drq.Source != null &&
                    !(drqCell.Drq.Source.Comp is CyPkFFBCell))
                {
                    var app = CyApp.GetCurrentApp();
                    pft.CantDetectDRQEdgeType(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)drqCell.Name);
                }
            }
        }
        
        /// <summary>
        /// Reports each LCD control cell whose Version1Needed flag is set as incorrect for this
        /// device.
        /// </summary>
        private void VerifyLCDVersion(CyVector<CyComp> comps)
		{
			foreach (CyComp comp in comps)
			{
				CyPkLcdCtrlCell lcdCell = comp as CyPkLcdCtrlCell;

				if (lcdCell.Version1Needed)
				{
					CyApp app = CyApp.GetCurrentApp();
					mpr.IncorrectLCDForDevice(CyFitter.DsFitMsgMgr, app.ExecutableName, comp.Name.Value);
				}
			}
		}

		/// <summary>
		/// Checks every target of a modulator's Qtz_Ref signal other than that signal's own
		/// modulator ports. A target passes when Qtz_Ref is the same signal as Vminus, when it is
		/// an analog no-connect cell, or when it is a software-controlled amux whose output is the
		/// Vminus signal. Each failing target adds an error.
		/// </summary>
		private void VerifyDsModConnection(CyVector<CyComp> comps)
		{
			foreach (CyComp comp in comps)
			{
				CyPkDsModCell dsModCell = comp as CyPkDsModCell;
				var fifoInt = dsModCell.GetSignal(CompDefDsModCell.Qtz_Ref);
				var vm = dsModCell.GetSignal(CompDefDsModCell.Vminus);
				

				if (fifoInt != null)
				{
					foreach (CyPort port in fifoInt.Targets)
					{
						bool ok = false;
						var portComp = port.Comp;
						var portType = portComp.CompDef;

						if (portType != CompDefDsModCell || port.Signal != fifoInt)
						{
							ok = ok || (port.Signal == vm);
							ok = ok || (portType == CompDefAnalogNoconnectCell);
							if (portType == CompDefAmuxCell)
							{
								var amux = portComp as CyPkAmuxCell;
								if(!amux.IsHardwareControl)
								{
									var vout = amux.GetSignal(CompDefAmuxCell.Vout);

									ok = ok || (vout == vm);
								}
							}

							if (!ok)
							{
								CyApp app = CyApp.GetCurrentApp();
								mpr.IncorrectDSMQtzRefConn(CyFitter.DsFitMsgMgr, app.ExecutableName, comp.Name.Value);
							}
						}


					}
				}
			}
		}


		/// <summary>
		/// Runs the CPU clock check and the DMA terminal check for each USB cell.
		/// </summary>
		private void VerifyUSBRules(CyVector<CyComp> comps)
		{
			foreach( var comp in comps )
			{
				VerifyCPUClockWithUSB( comp );

				VerifyUSBTermin( comp );
			}
		}

		/// <summary>
		/// USB needs a bus clock of at least 24 MHz. Example: a 12 MHz bus draws an error that
		/// quotes 12 and 24, while exactly 24 MHz passes.
		/// </summary>
		private void VerifyCPUClockWithUSB( CyComp comp )
		{
			var compDef = comp.CompDef;

			if (compDef == CompDefUsbCell)
			{
                var bav = CyFrequency.PeriodToFreq(ClockCell.BusInfo.ActualPeriod);
                var busFreq = bav.GetFrequencyIn( CyFrequencyUnits.MHZ );
                
				if (busFreq < 24)
				{
					var app = CyApp.GetCurrentApp();
                    mpr.InvalidCpuClockForUSB(CyFitter.DsFitMsgMgr, app.ExecutableName, busFreq.ToString(), 24.ToString());
                }
			}
		}

        private void VerifyUSBTermin(CyComp comp)
        {
            //When design is a USB design, check that DMA DataTerminal signal
            //from USB Cell goes only to any DRQ Cell's
            var compDef = comp.CompDef;
            var usbCell = comp as CyPkUsbCell;

            if (compDef == CompDefUsbCell && usbCell != null)
            {
                CySignal dmaTerln = usbCell.DMA_Termin;
                
                if (dmaTerln != null)
                {
                    foreach (CyPort port in dmaTerln.Targets)
                    {
                        // A DRQ cell target on a port other than its Termin draws
                        // USBTerminIncorrectlyConnected. A target that is not a DRQ cell draws
                        // USBTerminIncorrectComponent.
                        if (!(port.Comp is CyPkDrqCell) || (dmaTerln != (port.Comp as CyPkDrqCell).Termin))
                        {
                            CyApp app = CyApp.GetCurrentApp();

                            if (!(port.Comp is CyPkDrqCell))
                            {
                                mpr.USBTerminIncorrectComponent(CyFitter.DsFitMsgMgr, 
                                    app.ExecutableName, 
                                    (string)comp.Name,
                                    (string)port.Comp.Name);
                            }
                            else
                            {
                                mpr.USBTerminIncorrectlyConnected(CyFitter.DsFitMsgMgr, 
                                    app.ExecutableName, 
                                    (string)comp.Name,
                                    (string)port.Comp.Name);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Counts VDDA and VDA2 reference cells whose output has at least two targets, and issues
        /// one OveruseVda warning if both kinds occur. Example: a VDDA with 3 targets and a VDA2
        /// with 2 give a warning. A VDA2 with a single target is not counted.
        /// </summary>
        private static void VerifyVrefConnections(CyVector<CyComp> vrefs)
        {
            int autoVdda = 0;
            int autoVda2 = 0;

            foreach (CyComp c in vrefs)
            {
                var v = c as CyPkVrefCell;
                if (v.Out.Targets.Count >= 2)
                {
                    if (v.Id.Guid == CyMapped.CyPkVrefCell.VREF_VDDA.Guid)
                    {
                        ++autoVdda;
                    }
                    else if (v.Id.Guid == CyMapped.CyPkVrefCell.VREF_VDA2.Guid)
                    {
                        ++autoVda2;
                    }
                }
            }
            if (autoVdda > 0 && autoVda2 > 0)
            {
                var app = CyApp.GetCurrentApp();
                pft.OveruseVda(CyFitter.DsFitMsgMgr, app.ExecutableName);
            }
        }

        #endregion

        #region MapInitial
        /// <summary>
        /// Works on the RTL design in three phases. First, plain wire equations that touch an
        /// analog signal become internal analog buffers. Next, those buffers are collapsed by
        /// moving their loads to the input signal. Last, any equation still carrying an analog
        /// signal is reported.
        /// </summary>
        private void CleanAnalogConnections()
        {
            // End result we want is Amux/AnalogPin->Net->Net->Net->WantedItem
            //remove wires between analog sigs & the eqns
            CyCompMgr compMgr = m_rtl.CompMgr;
            CyVector<CyComp> compList = new CyVector<CyComp>();

            // while we find one, restart the loop
            bool bRestart = true;
            
            while (bRestart)
            {
                bRestart = false;
                compMgr = m_rtl.CompMgr;
                foreach (CyComp comp in compMgr)
                {
                    CyCompDef def = comp.CompDef;
                    if (def == CompDefEqn)
                    {
                        CyEqn eqn = (comp as CyCompEqn).Eqn;
                        CyPolarity dummyPol = CyPolarity.ePOSITIVE;
                        CySignal x = eqn.IsWire(ref dummyPol);
                        CySignal y = comp.GetSignal(CompDefEqn.y);
                        // Only non-inverting wires qualify. An inverted wire is left in place, and
                        // the last phase reports it if it touches an analog signal.
                        if (x != null && y != null && dummyPol == CyPolarity.ePOSITIVE)
                        {
                            if (x.IsAnalog || y.IsAnalog)
                            {
                                bRestart = true;
                                // A component is destroyed while the manager is being enumerated,
                                // so the loop breaks and restarts until no wire is replaced.
                                CyComp.Destroy(comp);
                                CyName uName = m_rtl.NameMgr.GetUniqueName(y.Name);
                                CyComp newWire =
                                    CyComp.Create(m_rtl, CompDefABufInternal, uName);
                                newWire.SetSignal(y, CompDefABufInternal.y);
                                newWire.SetSignal(x, CompDefABufInternal.x);
                                compList.Add(newWire);
                                break;
                            }
                        }
                    }
                }
            }            

            //Eliminate unused abuffers, loop detection algortithm
            bRestart = true;
            CyCompDef compDef;
            CySet<CySignal> sigSet;
            while (bRestart)
            {
                bRestart = false;
                // Walks the buffers from the end of the list. A buffer whose output equals its
                // input is an analog loop. Analog loads of y move to x, while a digital load is an
                // invalid assignment; either error stops the method. A buffer left with no loads
                // is destroyed, and any change restarts the scan.
                for (int ix=compList.MaxIndex; ix >= 0; --ix)
                {
                    CyComp comp = compList[ix];
                    CySignal y = comp.GetSignal(CompDefABufInternal.y);
                    CySignal x = comp.GetSignal(CompDefABufInternal.x);
                    if (x == y)
                    {
                        mpr.AnalogLoopDetected(CyFitter.DsFitMsgMgr, m_appName, y.Name.Value);
                        return;
                    }
                    else if (y.NumTargets > 0)
                    {
                        CyVector<CyPort> targets = y.Targets;
                        //this signal is being used
                        for (int jx=targets.MaxIndex; jx >=0; --jx)
                        {
                            CyPort targetPort = targets[jx];
                            if (targetPort.IsAnalog)
                            {
                                targetPort.Signal = x;
                                bRestart = true;
                            }
                            else
                            {
                                mpr.InvalidAnalogAssignment(CyFitter.DsFitMsgMgr, m_appName, targetPort.Name.Value, x.Name.Value);
                                return;
                            }
                        }
                        if (y.NumTargets == 0)
                        {
                            //this abuffer is now no longer used
                            CyComp.Destroy(comp);
                            compList.RemoveAt(ix);
                            bRestart = true;
                        }
                    }
                }
            }

            //Check for analog sigs on eqns (invalid)
            compMgr = m_rtl.CompMgr;
            // Any equation still touching an analog signal mixes signal types. It is reported once
            // for each analog signal it has.
            foreach (CyComp comp in compMgr)
            {
                compDef = comp.CompDef;
                if (compDef == CompDefEqn)
                {
                    sigSet = new CySet<CySignal>();
                    comp.GatherAllSignals(sigSet);
                    foreach (CySignal sig in sigSet)
                    {
                        if (sig.IsAnalog)
                        {
                            mpr.MixedSignalsOnEqn(CyFitter.DsFitMsgMgr, m_appName, comp.Name.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each stage edits the RTL or mapped design in place, so later stages see the results of
        /// earlier ones. The status lines and FinishedStage calls mark progress in the report.
        /// </summary>
        protected override void InitialMapping()
        {
			CyBookmarkWriter bookmark = new CyBookmarkWriter(m_rpt);
			bookmark.WriteStart("Initial Mapping");
            CoutStatus("Eliminating trivial wires...");
            PruneBuffers();
            PruneConstants();
            CheckSystemDWR();
            // Analog wires are cleaned in the RTL design before IO cells and initial macrocells
            // are made from it.
            CleanAnalogConnections();
            MakeInitialIOCells();
                 
            CoutStatus("Creating carry chains...");
            HandleCarryChains();
           
            m_rtl.EqnMgr.CleanUp();
            m_mapped.EqnMgr.CleanUp();

            CoutStatus("Creating initial macrocells...");
            DoInitialMap();

            CoutStatus("Creating global clocks...");
            CreateGlobalClocks();

            RemoveUnusedCells(true);
        
            CoutStatus("Categorizing IOs...");
            //go all the way through each bit
            DiscoverIOCapabilities();

            CoutStatus("Synchronizing IOs...");
            // Synchronization is decided after clock creation, because it reads the bus clock's
            // period and global signal from the clock block.
            ApplyIOSynchronization();

            RemapUDBClockEnableCells();
            ResolveUDBRoutedClocks();

		    ApplyAsyncWorkarounds();

            PerformDRCChecks();

            FinishedStage("macrocells, clocks, io registers");
            CoutStatus("Eliminating trivial wires...");
            AbsorbAllInputs();

            CoutStatus("Mapping enabled registers into macrocells...");
            CollapseRemainingDFFEnables();

            CoutStatus("Connecting carry chains to registers...");
            AbsorbRegForCarryChains();

			CoutStatus("Creating global controls...");
			CreateGlobalControls();

            CoutStatus("Removing duplicate macrocells...");
            RemoveDuplicateMacrocells();

            CoutStatus("Resolving AMuxHw component...");
            ResolveAMuxHw();

            FinishedStage("absorb fan-in/out, dsrffe, control, remove dup MC");
            bookmark.WriteEnd();
        }

        /// <summary>
        /// Reserves dedicated pins from the system settings: XRES, trace and the debug port pins.
        /// Without a system model every option stays off and the debug mode stays DISABLED. Both
        /// SWD modes reserve the SWD pins and both JTAG modes the JTAG pins; other modes reserve
        /// none.
        /// </summary>
        private void CheckSystemDWR()
        {
            CyDWRMgr dwrMgr = DB.DWRMgr;
            CyP3Chip chip = (CyP3Chip)m_mapped.Chip;
            CyP35SystemModel systemModel = dwrMgr.GetResourceModel<CyP35SystemModel>(CyResourceType.eSystem);
            bool traceEnabled = false;
            bool xresEnabled = false;
					int dps = (int)CySystemModel.CyDebugDPS.DISABLED;
            if (systemModel != null)
            {
                ((ICyP3NVLQuery)systemModel).GetXresmen(out xresEnabled);
							((ICyP3NVLQuery)systemModel).GetDps( out dps );
                systemModel.GetTraceEnabled(out traceEnabled);
            }

            if (xresEnabled)
            {
                chip.BurnXresPin();
            }

            if (traceEnabled)
            {
                chip.BurnTracePins();
            }
			switch( (CySystemModel.CyDebugDPS)dps )
			{
				case CySystemModel.CyDebugDPS.SWD:
				case CySystemModel.CyDebugDPS.SWD_SWV:
					chip.BurnSWDPins(false);
					break;
				case CySystemModel.CyDebugDPS.JTAG_4_WIRE:
				case CySystemModel.CyDebugDPS.JTAG_5_WIRE:
					chip.BurnJTAGPins(false);
					break;
			}
        }

		/// <summary>
		/// Sets the per-IO input and output synchronization flags. lcdFreq holds the period of 33
		/// MHz, so busPeriod &gt;= lcdFreq means the bus runs at 33 MHz or slower. Example: at a 24
		/// MHz bus, AUTO and SYNC inputs are synchronized in the IO cell. At 48 MHz those inputs
		/// get no IO-cell sync, and their FB signal is collected for InsertSync instead.
		/// </summary>
		private void ApplyIOSynchronization()
		{
			var busPeriod = ClockCell.BusInfo.ActualPeriod;
			var lcdFreq = CyFrequency.FreqToPeriod(33.0, CyFrequencyUnits.MHZ);

			// This is a two pass process:
			// 1) synchronize all inputs to the BUS
			// 2) go back an outputs that tried to sync to "async" and also synchronize to the BUS there
			List<CySignal> outputsSyncdToAsync = new List<CySignal>();
			foreach (CyComp comp in m_mapped.CompMgr)
			{
				var curIO = comp as CyPkCell;
                if(curIO.CompDef == CompDefIOCell)
                {
                    var io = curIO as CyMapped.CyPkIOCell;
                    // The input side applies to IO cells with a feedback signal, or to those in a
                    // software port that is not output only.
                    if (io.FB != null || (io.InSWPort && io.LogicalPort.Direction != CyDirection.eOUTPUT))
                    {
                        if (busPeriod >= lcdFreq)
                        {
                            if (io.InSyncOption == CyMapped.CyPkIOCell.SyncSetting.AUTO ||
                                io.InSyncOption == CyMapped.CyPkIOCell.SyncSetting.SYNC)
                            {
                                io.InSyncNeeded = true;
                            }
                            else
                            {
                                io.InSyncNeeded = false;
                            }
                        }
                        else
                        {
                            io.InSyncNeeded = false;
                            if (io.InSyncOption == CyMapped.CyPkIOCell.SyncSetting.AUTO ||
                                io.InSyncOption == CyMapped.CyPkIOCell.SyncSetting.SYNC)
                            {
                                outputsSyncdToAsync.Add(io.FB);
                            }
                        }
                        // A synchronized input on a logical port with no input clock is given the
                        // bus global clock.
                        if (io.InSyncNeeded)
                        {
                            CyPolarity polarity;
                            if (io.InLogicalPort && io.LogicalPort.GetInClock(out polarity) == null)
                            {
                                io.LogicalPort.SetInClock(m_clkCell.GetClkBusGlb(), polarity);
                            }
                        }
                    }

                    // On the output side, sync is needed only when the option is neither AUTO nor
                    // ASYNC, at any bus speed.
                    if (io.Input != null || (io.InSWPort && io.LogicalPort.Direction != CyDirection.eINPUT))
                    {
                        if (busPeriod >= lcdFreq)
                        {
                            if (io.OutSyncOption == CyMapped.CyPkIOCell.SyncSetting.AUTO ||
                                io.OutSyncOption == CyMapped.CyPkIOCell.SyncSetting.ASYNC)
                            {
                                io.OutSyncNeeded = false;
                            }
                            else
                            {
                                io.OutSyncNeeded = true;
                            }
                        }
                        else
                        {
                            //not a lot of choice here
                            if (io.OutSyncOption == CyMapped.CyPkIOCell.SyncSetting.AUTO ||
                                io.OutSyncOption == CyMapped.CyPkIOCell.SyncSetting.ASYNC)
                            {
                                io.OutSyncNeeded = false;
                            }
                            else
                            {
                                io.OutSyncNeeded = true;
                            }
                        }

                        if (io.OutSyncNeeded)
                        {
                            CyPolarity polarity;
                            if (io.InLogicalPort && io.LogicalPort.GetOutClock(out polarity) == null)
                            {
                                io.LogicalPort.SetOutClock(m_clkCell.GetClkBusGlb(), polarity);
                            }
                        }
                    }
                }
			}
	
			// After the scan, InsertSync is called for each collected feedback signal.
			foreach (CySignal fb in outputsSyncdToAsync)
			{
				InsertSync(fb);
			}
		}

        /// <summary>
        /// For each input of a hardware-controlled amux, it collects the components on that input
        /// through net joins. It then checks that at most one IO cell and nothing else foreign sits
        /// there, and hands that input's hardware control signal to the IO cell.
        /// </summary>
        private void ResolveAMuxHw()
        {
            var comps = m_mapped.CompMgr;

            foreach (var comp in comps)
            {
                if (comp.CompDef == CompDefAmuxCell)
                {
                    CyPkAmuxCell amux = comp as CyPkAmuxCell;

                    if (amux.IsHardwareControl)
                    {
                        var max = amux.MuxinWidth;

                        for (int i = 0;  i < max;  ++i)
                        {
                            var muxinSig = amux.GetMuxin(i);

                            var comps2 = FindAllCompsViaNetJoin(muxinSig);

                            CyPkIOCell ioCell = CheckAMuxHwConnections(muxinSig, amux, comps2);

                            HandleAMuxHwIO(i, amux, ioCell);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the distinct components on a signal's targets. A net-join connector contributes
        /// the components it connects rather than itself, and a connector that is not a net join
        /// contributes nothing.
        /// </summary>
        private List<CyComp> FindAllCompsViaNetJoin(CySignal sig)
        {
            List<CyComp> comps = new List<CyComp>();

            foreach (var port in sig.Targets)
            {
                if (port.Comp.CompDef == CompDefConnectorCell)
                {
                    var connectCell = port.Comp as CyPkConnectorCell;

                    if (connectCell.IsNetJoin)
                    {
                        // FYI: No need to honor netjoined sigs (which we get here);
                        // first, we aren't interested in them, and two the netjoin component will be destroyed later
                        var joinedSigs = new List<CySignal>();

                        connectCell.FindAllConnectedComponents( joinedSigs, comps );
                    }
                }
                else if (!comps.Contains(port.Comp))
                {
                    comps.Add(port.Comp);
                }
            }

            return comps;
        }

        /// <summary>
        /// The amux itself, analog location cells and connectors are ignored. Any other non-IO
        /// component is an invalid connection and returns null at once. Two or more IO cells are
        /// reported together and return null, no IO cell returns null silently, and exactly one is
        /// returned.
        /// </summary>
        private CyPkIOCell CheckAMuxHwConnections(CySignal muxinSig, CyPkAmuxCell hwMux, List<CyComp> comps)
        {
            List<CyPkIOCell> gpios = new List<CyPkIOCell>();

            foreach (var comp in comps)
            {
                if (comp == hwMux) continue;
                
                var defn = comp.CompDef;

                if (defn == CompDefAnalogLocationCell) continue;
                if (defn == CompDefConnectorCell) continue;

                if (defn == CompDefIOCell)
                {
                    var io = comp as CyPkIOCell;
                    gpios.Add(io);
                }
                else
                {
                    mpr.InvalidAMuxHWConnection(CyFitter.DsFitMsgMgr, m_appName, (string)muxinSig.Name, (string)comp.Name);
                    return null;
                }
            }

            if (gpios.Count > 1)
            {
                var sb = new StringBuilder("GPIO ");

                foreach (var gpioCell in gpios)
                {
                    sb.Append((string)gpioCell.Name);
                    sb.Append(" ,");
                }
                // Drops the trailing " ,". Example: cells P1 and P2 build "GPIO P1 ,P2 ,", which
                // becomes "GPIO P1 ,P2".
                sb.Remove(sb.Length - 2, 2);

                mpr.InvalidAMuxHWConnection(CyFitter.DsFitMsgMgr, m_appName, (string)muxinSig.Name, sb.ToString());
                return null;
            }
            else if (gpios.Count < 1)
            {
                return null;
            }

            return gpios[0];
        }

        /// <summary>
        /// Only an IO cell that uses analog takes over the amux's hardware control signal at that
        /// offset. The amux slot is then cleared and the IO cell is marked as having routed analog
        /// control on its output. An IO cell that already has an Input is reported and left
        /// unchanged.
        /// </summary>
        private void HandleAMuxHwIO(int amuxOffset, CyPkAmuxCell amuxCell, CyPkIOCell ioCell)
        {
            if (ioCell != null && ioCell.UsesAnalog)
            {
                if (ioCell.Input != null)
                {
                    mpr.InvalidGPIOConfig(CyFitter.DsFitMsgMgr, m_appName, (string)ioCell.Name);
                    return;
                }
                ioCell.Input = amuxCell.GetHWCtrl(amuxOffset);
                amuxCell.SetHWCtrl(null, amuxOffset);

                ioCell.HasRoutedAnalogControl = CyPkIOCell.AnalogControl.OUTPUT;
            }
        }
		#endregion
		
		/// <summary>
		/// Returns the recorded driver for the clock ID if there is one. Otherwise it looks up the
		/// digital signal named after the clock's netlist name, which may be null.
		/// </summary>
		protected override CySignal GetSourceOnlySig(ICyClockInfoQuery srcClkInfo)
		{
			if (m_clockDrivers.ContainsKey(srcClkInfo.Id))
			{
				return m_clockDrivers[srcClkInfo.Id];
			}

			// This clock has no driving logic, so look for the main dig_clk
			CyName netlistName = DB.NameMgr.FindName(srcClkInfo.NetlistName);
			CySignal result = m_mapped.SigMgr.FindDigitalSignal(netlistName);
			
			return result;
		}

		/// <summary>
		/// Warns for fixed IOs whose pin needs analog special functions it is not reaching through
		/// nets, when a fixed-function block that blocks that function is in use.
		/// </summary>
		protected override void WarnSpecialFunctionBlockages(IEnumerable<CyPkIOCell> fixedIOs, ICollection<CyPkFFBLocation.FFBType> ffbsUsed)
        {
            foreach (CyPkIOCell io in fixedIOs)
            {
                var loc = io.Location as CyPkIOBoxLocation;
                // required keeps only the capability bits in a fixed mask, and usesAnalog holds
                // the special functions the pin already uses. Pins that need none of the masked
                // bits, or that already use special functions, are skipped.
                IoCap required = CyInitialPlacer.IoBlocksSpecialFunction(loc, io) & (IoCap)0x800300400L;
                IoCap usesAnalog = CyInitialPlacer.IoSpecialFunctionsInUse(loc, io);

                // precheck to only look for blockages if the pin requires analog functions but is not contacting the components via nets
                // where it would otherwise be contacting
                if (required != 0 && usesAnalog == 0)
                {
                    CyApp app = CyApp.Current;

                    // The branches are exclusive. With bit 0x100 set and an active reference block
                    // used, the first warning is issued. Otherwise, bit 0x800 or 0x200 leads to
                    // the op-amp mux control check. Only when neither of those holds does the
                    // combined check below run.
                    if (((long)required & 0x100L) == 256 && ffbsUsed.Contains(CyPkFFBLocation.FFBType.ACTIVE_REF_BLOCK))
                    {
                        plm.IDACHiBlocked(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)io.Name,
                            string.Format("P{0}[{1}]", loc.RealPortId, loc.IoId));
                    }
                    else if ((((long)required & 0x0800L) == 0x0800) || (((long)required & 0x0200L) == 0x0200))
                    {
                        if (ffbsUsed.Contains(CyPkFFBLocation.FFBType.OPAMP_ANALOG_MUX_CONTROL))
                        {
                            plm.OpAmpDirectInputBlocked(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)io.Name,
                                string.Format("P{0}[{1}]", loc.RealPortId, loc.IoId));
                        }
                    }
                    else
                    {
                        // Any one of the three bit-and-block pairings triggers a single warning.
                        // It lists all required capabilities, joined by the current culture's list
                        // separator.
                        bool warn = false;
                        warn |= (((long)required & 0x400L) == 0x400 &&
                            ffbsUsed.Contains(CyPkFFBLocation.FFBType.OPAMP_ANALOG_MUX_CONTROL));
                        warn |= (((long)required & 0x800000000L) == 0x800000000L &&
                            ffbsUsed.Contains(CyPkFFBLocation.FFBType.DFB_ANALOG_MUX_CONTROL));
                        warn |= (((long)required & 0x200000L) == 0x200000 && ((long)required & 0x200000L) == 0x200000 &&
                            ffbsUsed.Contains(CyPkFFBLocation.FFBType.SAR_ANALOG_MUX_CONTROL));
                        if (warn)
                        {
                            var strings = CyPin.GetPrettyCapabilityNames(required);
                            var separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ";

                            plm.SpecialPinBlocked(CyFitter.DsFitMsgMgr, app.ExecutableName, (string)io.Name,
                                string.Format("P{0}[{1}]", loc.RealPortId, loc.IoId), string.Join(separator, strings));
                        }
                    }
                }
            }
        }
		#region Properties
		/// <summary>
		/// Provides access to the specialized clock block for the P3.
		/// </summary>
		public CyP3ClockBlockCell ClockCell
		{
			// Null when the inherited clock cell is not a CyP3ClockBlockCell or has not been
			// created yet.
			get { return m_clkCell as CyP3ClockBlockCell; }
		}

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private CyPkBoostCell BoostCell
        {
            get 
            { 
                // Created on first access and named uniquely from "Boost".
                if (m_boostCell == null)
                {
                    m_boostCell = CyPkBoostCell.Create(m_mapped, CreateUniqueName(null, "Boost"));
                }
                return m_boostCell; 
            }
        }

        private CyPkCacheCell CacheCell
        {
            get 
            { 
                // Created on first access with a unique name from "Cache"; AssignGlobalSignals
                // reaches it only for its cache interrupt case.
                if (m_cacheCell == null)
                {
                    m_cacheCell = CyPkCacheCell.Create(m_mapped, CreateUniqueName(null, "Cache"));
                }
                return m_cacheCell; 
            }
        }

        private CyPkSpcCell SpcCell
        {
            get 
            { 
                // Created on first access with a unique name from "SPC"; only the idle signal case
                // asks for it here.
                if (m_spcCell == null)
                {
                    m_spcCell = CyPkSpcCell.Create(m_mapped, CreateUniqueName(null, "SPC"));
                }
                return m_spcCell; 
            }
        }

        private CyPkPmCell PmCell
        {
            get 
            { 
                // Created on first access with a unique name from "PM". Several global signal
                // cases share this one cell.
                if (m_pmCell == null)
                {
                    m_pmCell = CyPkPmCell.Create(m_mapped, CreateUniqueName(null, "PM"));
                }
                return m_pmCell; 
            }
        }

        private CyPkLvdCell LvdCell
        {
            get 
            { 
                // Created on first access with a unique name from "LVD"; the LVD interrupt case
                // asks for it.
                if (m_lvdCell == null)
                {
                    m_lvdCell = CyPkLvdCell.Create(m_mapped, CreateUniqueName(null, "LVD"));
                }
                return m_lvdCell; 
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private CyPkTFaultCell TFaultCell
        {
            get 
            { 
                // Created on first access and named uniquely from "TFault".
                if (m_tfaultCell == null)
                {
                    m_tfaultCell = CyPkTFaultCell.Create(m_mapped, CreateUniqueName(null, "TFault"));
                }
                return m_tfaultCell; 
            }
        }

		/// <summary>
		/// For each device signal ID referenced in the design, it creates the matching output
		/// signal on the owning system or clock cell once. It then moves every load of the recorded
		/// placeholder signals onto that output.
		/// </summary>
		protected override void AssignGlobalSignals()
		{
			bool validSig;
			CySignal signal;
			
			// Unknown IDs leave validSig false, and their placeholders are left untouched.
			foreach( string globalSigId  in m_globalSignalRefs.Keys  )
			{
				validSig = true;
				signal = null;
				switch( globalSigId )
				{
                    case "2C8B7907-32C2-4035-8A12-D819F94023EF":
						// Each output signal is created only on first request, so repeated
						// references share one signal.
						if (PmCell.OnePPS == null)
						{
							CyName uniqueName = m_mapped.NameMgr.GetUniqueName("OPPS_OUT");
							PmCell.OnePPS = m_mapped.SigMgr.Create(uniqueName, CySignalType.eDIGITAL);

                            // Without a 32k xtal, opps will never run.
                            if (ClockCell != null && (ClockCell.WatchXTALInfo == null || !ClockCell.WatchXTALInfo.Enabled))
                            {
                                var app = CyApp.GetCurrentApp();
                                mpr.OnePPSMustHave32KHz(CyFitter.DsFitMsgMgr, app.ExecutableName);
                            }
                        }
						signal = PmCell.OnePPS;
						break;
                    case "0335EFD7-9943-4db5-B556-454A5AD8A118":
						if (PmCell.Ctw == null)
						{
							CyName uniqueName = m_mapped.NameMgr.GetUniqueName("CTW_OUT");
							PmCell.Ctw = m_mapped.SigMgr.Create(uniqueName, CySignalType.eDIGITAL);
						}
						signal = PmCell.Ctw;
						break;
                    case "0FDD9333-9242-4d94-A97E-88EFDA407451":
						if (PmCell.Ftw == null)
						{
							CyName uniqueName = m_mapped.NameMgr.GetUniqueName("FTW_OUT");
							PmCell.Ftw = m_mapped.SigMgr.Create(uniqueName, CySignalType.eDIGITAL);
						}
						signal = PmCell.Ftw;
						break;
                    case "AC211BA2-7FC0-488c-92BF-8E5626F95D45":
						if (PmCell.PMInterrupt == null)
						{
							CyName uniqueName = m_mapped.NameMgr.GetUniqueName("PM_INT_OUT");
							PmCell.PMInterrupt = m_mapped.SigMgr.Create(uniqueName, CySignalType.eDIGITAL);
						}
						signal = PmCell.PMInterrupt;
						break;
                    case "28F128ED-33F1-4674-8FAF-C63A28288460":
						if (SpcCell.Idle == null)
						{
							CyName uniqueName = m_mapped.NameMgr.GetUniqueName("SPC_IDLE_OUT");
							SpcCell.Idle = m_mapped.SigMgr.Create(uniqueName, CySignalType.eDIGITAL);
						}
						signal = SpcCell.Idle;
						break;
                    case "48EFDBDE-F7B6-436f-B598-D6C0FB7CFE11":
						if (CacheCell.Interrupt == null)
						{
							CyName uniqueName = m_mapped.NameMgr.GetUniqueName("CACHE_INT_OUT");
							CacheCell.Interrupt = m_mapped.SigMgr.Create(uniqueName, CySignalType.eDIGITAL);
						}
						signal = CacheCell.Interrupt;
						break;
                    case "CF63F473-E630-4b90-A357-B77A2DCD2AD7":
						if (LvdCell.Interrupt == null)
						{
							CyName uniqueName = m_mapped.NameMgr.GetUniqueName("LVD_INT_OUT");
							LvdCell.Interrupt = m_mapped.SigMgr.Create(uniqueName, CySignalType.eDIGITAL);
						}
						signal = LvdCell.Interrupt;
						break;
                    case "98E1ED23-C91C-4719-863E-4ED628F95DF7":
						// Note: not necessary; these can be added on-demand from the clock API
						if (ClockCell.XMHzErr == null)
						{
							CyName uniqueName = m_mapped.NameMgr.GetUniqueName("XMHZ_ERR_OUT");
							ClockCell.XMHzErr = m_mapped.SigMgr.Create(uniqueName, CySignalType.eDIGITAL);
						}
						signal = ClockCell.XMHzErr;
                        break;
                    case "4DEC183C-ECAB-4e11-B84E-CCF47AFE0ABF":
                        // Note: not necessary; these can be added on-demand from the clock API
                        if (ClockCell.PLLLock == null)
                        {
                            CyName uniqueName = m_mapped.NameMgr.GetUniqueName("PLL_LOCK_OUT");
                            ClockCell.PLLLock = m_mapped.SigMgr.Create(uniqueName, CySignalType.eDIGITAL);
                        }
                        signal = ClockCell.PLLLock;
						break;
					default:
						validSig = false;
						break;
				}

				if (validSig)
				{
                    // Every placeholder recorded for the ID has its loads moved to the device
                    // signal. Macrocells swap the input through ReplaceInput, and other ports are
                    // reassigned directly.
                    CyVector<CySignal> slot = m_globalSignalRefs[globalSigId];

                    foreach (CySignal existingSig in slot.NonNull)
                    {
                        // The targets are copied first because moving a load changes the
                        // placeholder's target list.
                        var targets = new CyVector<CyPort>(existingSig.Targets);
                        foreach (CyPort port in targets.NonNull)
                        {
                            var acell = port.Comp as CyPkMacroCell;
                            if (acell != null)
                            {
                                acell.ReplaceInput(existingSig, signal);
                            }
                            else
                            {
                                port.Signal = signal;
                            }
                        }
                    }
				}
			}
		}
		#endregion

        /// <summary>
        /// SAR references are moved out first and auto-enable references split off next, so the
        /// per-key collapse steps below see the regrouped tracking dictionaries. Global signals,
        /// connectors, locations and the auto-enable comparators follow.
        /// </summary>
        protected override void PostInitialMappingFixup(CyDictionary<Guid, CyVector<CyPkVrefCell>> vrefTrack, CyDictionary<Guid, CyVector<CyPkVrefCell>> autoVrefTrack, CyDictionary<String, CyVector<CyPkAnalogLocationCell>> analogConstraintTrack)
        {
			SeperateSarVddas(vrefTrack);
            SplitAutoEnableVrefCells(vrefTrack, autoVrefTrack);
            CollapseVrefs(vrefTrack);
            CollapseVrefs(autoVrefTrack);
            CollapseAnalogConstraintCells(analogConstraintTrack);
			AssignGlobalSignals();
            CleanAnalogConnectors();
            ApplyLocationInformation();
            ResolveAutoEnableVref();
        }

		/// <summary>
		/// Moves each VDDA or VDA2 reference that reaches a SAR Vref input to a separate SAR key,
		/// and sets the matching SAR flag on the cell. A key left with no cells is removed.
		/// Example: a VDDA reference feeding a SAR moves to the SAR VDA key with IsSarVdda set.
		/// </summary>
		private void SeperateSarVddas(CyDictionary<Guid, CyVector<CyPkVrefCell>> vrefTrack)
		{
		    var sarVrefs = CollectSarVddaHalfVdda(vrefTrack);
            
            foreach (Guid g in sarVrefs.Keys)
            {
                foreach (CyPkVrefCell v in sarVrefs[g])
                {
                    vrefTrack[g].Remove(v);
                    if (vrefTrack[g].Count == 0)
                    {
                        vrefTrack.Remove(g);
                    }

                    Guid newVrefGuid;
                    if (g == CyMapped.CyPkVrefCell.VREF_VDDA.Guid)
                    {
                        v.IsSarVdda = true;
                        newVrefGuid = CyMapped.CyPkVrefCell.VREF_SAR_VDA.Guid;
                    }
                    else
                    {
                        v.IsSarHalfVdda = true;
                        newVrefGuid = CyMapped.CyPkVrefCell.VREF_SAR_VDA2.Guid;
                    }

                    if (!vrefTrack.ContainsKey(newVrefGuid))
                    {
                        vrefTrack[newVrefGuid] = new CyVector<CyPkVrefCell>();
                    }

                    vrefTrack[newVrefGuid].Add(v);
                }
            }
		}

	    /// <summary>
	    /// Collects, by key, the VDDA and VDA2 references whose output reaches a SAR cell's Vref
	    /// port. The link is found either directly or through a connector that shares a signal with
	    /// that port. Targets that are reference cells are skipped.
	    /// </summary>
	    private Dictionary<Guid, CyVector<CyPkVrefCell>> CollectSarVddaHalfVdda(CyDictionary<Guid, CyVector<CyPkVrefCell>> vrefTrack)
	    {
	        var sarVrefs = new Dictionary<Guid, CyVector<CyPkVrefCell>>();
	        
            foreach (Guid g in vrefTrack.Keys)
            {
                if (g == CyMapped.CyPkVrefCell.VREF_VDDA.Guid || g == CyMapped.CyPkVrefCell.VREF_VDA2.Guid)
                {
                    foreach (CyPkVrefCell c in vrefTrack[g])
                    {
                        bool release = false;
                        foreach (CyPort p in c.Out.Targets)
                        {
                            if (!(p.Comp is CyPkVrefCell))
                            {
                                if (p.Comp is CyPkSarCell && (string)p.Name == m_mapped.CompDefSarCell.Vref.Name)
                                {
                                    release = true;
                                }

                                if (p.Comp is CyPkConnectorCell)
                                {
                                    var conn = p.Comp as CyPkConnectorCell;

                                    var sigs = new List<CySignal>();
                                    var comps = new List<CyComp>();
                                    conn.FindAllConnectedComponents(sigs, comps);
                                    foreach(var c2 in comps)
                                    {
                                        if(c2 is CyPkSarCell)
                                        {
                                            foreach(var port2 in c2.Ports)
                                            {
                                                if((string)port2.Name == m_mapped.CompDefSarCell.Vref.Name)
                                                {
                                                    foreach(var port in conn.Ports)
                                                    {
                                                        if(port.Signal == port2.Signal)
                                                        {
                                                            release = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }

                        if (release)
                        {
                            if(!sarVrefs.ContainsKey(g))
                            {
                                sarVrefs[g] = new CyVector<CyPkVrefCell>();
                            }

                            sarVrefs[g].Add(c);
                        }
                    }
                }
            }

	        return sarVrefs;
	    }

	    /// <summary>
	    /// Gives each auto-enable reference its own comparator. Vplus goes to a new analog
	    /// no-connect, Vminus to the reference output, and the clock comes from a new clock control
	    /// cell. An error is reported first when the comparators already in the design plus the new
	    /// ones exceed the device count. Example: 2 existing plus 3 new is 5, which exceeds a count
	    /// of 4.
	    /// </summary>
	    protected void ResolveAutoEnableVref()
        {
            var autoVrefs = new List<CyPkVrefCell>();
            //note that because of the way vrefTrack is constructed we can only have one kind of autovref
            var compMgr = m_mapped.CompMgr;

            foreach (var comp in compMgr)
            {
                if (comp.CompDef == CompDefVrefCell)
                {
                    var vref = comp as CyPkVrefCell;

                    if (vref.IsAutoEnableVrefCell)
                    {
                        autoVrefs.Add(vref);
                    }
                }
            }

            var comparatorInfo = ChipParams.Device.IpBlocks.GetIPBlockInfo( "P3_COMP" );
            var compNum = compMgr.GetCompTallyFor("comparatorcell") + autoVrefs.Count;

            if (compNum > comparatorInfo.DeviceCount)
            {
                mpr.InsufficientComparator(CyFitter.DsFitMsgMgr, m_appName, compNum, comparatorInfo.DeviceCount);
            }

            for (int i = 0; i < autoVrefs.Count; ++i)
            {
                var vref = autoVrefs[i];
                var compName = m_mapped.NameMgr.GetUniqueName("autoVrefComparator_" + i);
                var comparator = new CyPkComparatorCell(m_mapped, compName);
                var noConnectSigName = m_mapped.NameMgr.GetUniqueName("autoVrefComparatorNoConnect_" + i);
                var noConnectCell = CyPkAnalogNoconnectCell.Create(m_mapped, noConnectSigName);

                comparator.SetSignal(noConnectCell.Noconnect, CompDefComparatorCell.Vplus);
                comparator.SetSignal(vref.Out, CompDefComparatorCell.Vminus);
                var compClockName = m_mapped.NameMgr.GetUniqueName("autoVrefComparatorClock_" + i);
                var compClock = new CyPkClockCtrlCell(m_mapped, compClockName);
                CyPolarity polarity;
                comparator.SetSignal(compClock.GetClock(out polarity), CompDefComparatorCell.Clock) ;
                vref.DedicatedComparator = comparator;
            }
        }

	    /// <summary>
	    /// Only the 1024 reference kind is paired with an auto kind here.
	    /// </summary>
	    private void SplitAutoEnableVrefCells(CyDictionary<Guid, CyVector<CyPkVrefCell>> vrefTrack, CyDictionary<Guid, CyVector<CyPkVrefCell>> autoVrefTrack)
	    {
            var vrefAutoVrefPairs = new Dictionary<Guid, Guid>();

	        vrefAutoVrefPairs.Add(CyMapped.CyPkVrefCell.VREF_1024.Guid, CyMapped.CyPkVrefCell.VREF_1024_AUTO.Guid);

	        SplitAutoEnableVrefCells(vrefAutoVrefPairs, vrefTrack, autoVrefTrack);
	    }

	    /// <summary>
        /// Instantiate new auto-enable vrefs for vrefs which have other (explicit, direct)
        /// connections as well
        /// </summary>
	    private void SplitAutoEnableVrefCells(Dictionary<Guid, Guid> vrefAutoVrefPairs, CyDictionary<Guid, CyVector<CyPkVrefCell>> vrefTrack, CyDictionary<Guid, CyVector<CyPkVrefCell>> autoVrefTrack)
        {
            foreach (var pair in vrefAutoVrefPairs)
            {
                if (vrefTrack.Keys.Contains(pair.Key))
                {
                    var release = new List<CyPkVrefCell>();

                    foreach (var vref in vrefTrack[pair.Key])
                    {
                        var autoEnableVrefSet = new List<CyPort>();

                        // Only references with AutoEnable set are examined. Amux targets go
                        // through SpecialHandleAMuxConnection and non-net-join connectors through
                        // SpecialHandleConnectorConnection. Any other target that does not mark
                        // itself as intended is an auto-enable target.
                        if (vref.AutoEnable)
                        {
                            foreach (var port in vref.Out.Targets)
                            {
                                if (!(port.Comp is CyPkVrefCell))
                                {
                                    bool isIntended = IsIntendedTarget(vref, port);
                                    if (port.Comp is CyPkAmuxCell)
                                    {
                                        var amuxCell = port.Comp as CyPkAmuxCell;
                                        var list = new List<CyPkVrefCell>();
                                        if (SpecialHandleAMuxConnection(pair.Key, vref, amuxCell, list))
                                        {
                                            release.Add(vref);
                                            if (list.Count > 0)
                                            {
                                                release.AddRange(list);
                                            }
                                        }
                                    }
                                    else if (port.Comp is CyPkConnectorCell)
                                    {
                                        var connectorCell = port.Comp as CyPkConnectorCell;
                                        if (!connectorCell.IsNetJoin)
                                        {
                                            if (SpecialHandleConnectorConnection(connectorCell, vref))
                                            {
                                                autoEnableVrefSet.Add(port);
                                            }
                                        }
                                    }
                                    else if (!isIntended)
                                    {
                                        autoEnableVrefSet.Add(port);
                                    }
                                }
                            }

                            if (autoEnableVrefSet.Count > 0)
                            {
                                // If the auto-enable targets are all targets but one, the whole
                                // reference becomes auto-enable. Otherwise a copy named with
                                // __auto_enable takes just those targets on a new analog signal.
                                // Example: 4 targets with 3 auto-enable releases the reference; 4
                                // targets with 2 splits it.
                                if (autoEnableVrefSet.Count == vref.Out.Targets.Count - 1)
                                {
                                    release.Add(vref);
                                }
                                else
                                {
                                    var name = (string)vref.Name + "__auto_enable";
                                    var refname = m_nmMgr.FindName(name);

                                    // The copy keeps the original's user names and merged
                                    // properties, is flagged as auto-enable and is tracked under
                                    // the auto kind key.
                                    var newVref = new CyPkVrefCell(m_mapped, refname, vref.AutoEnable, vref.IgnoreSleep);
                                    foreach (var userName in vref.UserCompNames)
                                    {
                                        newVref.AddUserCompName(userName);
                                    }
                                    newVref.MergePropSet(vref, true);
                                    newVref.ApplyPropSet();

                                    newVref.IsAutoEnableVrefCell = true;

                                    var outSig = m_mapped.SigMgr.Create((string)vref.Out.Name + "__auto_enable", CySignalType.eANALOG);
                                    newVref.SetSignal(outSig, CompDefVrefCell.Out);
                                    if (!autoVrefTrack.ContainsKey(pair.Value))
                                    {
                                        autoVrefTrack[pair.Value] = new CyVector<CyPkVrefCell>();
                                    }

                                    autoVrefTrack[pair.Value].Add(newVref);

                                    foreach (var port in autoEnableVrefSet)
                                    {
                                        port.Signal = newVref.Out;
                                    }
                                }
                            }
                        }
                    }

                    // The amux path can add the same reference more than once, so newRelease skips
                    // duplicates. Each released reference is flagged and moved from vrefTrack to
                    // autoVrefTrack.
                    if (release.Count > 0)
                    {
                        var newRelease = new List<CyPkVrefCell>();
                        foreach (var l in release)
                        {
                            if (!newRelease.Contains(l))
                            {
                                l.IsAutoEnableVrefCell = true;
                                if (!autoVrefTrack.ContainsKey(pair.Value))
                                {
                                    autoVrefTrack.Add(pair.Value, new CyVector<CyPkVrefCell>() {l});
                                }
                                else
                                {
                                    autoVrefTrack[pair.Value].Add(l);
                                }

                                vrefTrack[pair.Key].Remove(l);

                                newRelease.Add(l);
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Note: this check is different than the one done in CyPkCompMap::RunPlatformVerification.
		///  		against a particular port, rather than a net
		/// </summary>
        private static bool IsIntendedTarget(CyPkVrefCell vref, CyPort targetPort)
        {
            // Asks the target component whether this port is an intended use of the reference.
            // Components that don't implement ICyPkVrefTarget are never intended targets.
            var target = targetPort.Comp as ICyPkVrefTarget;
            return target != null && target.IsIntendedTarget(vref, targetPort.PortDef);
        }

        /// <summary>
        /// Finds the first bit of the connector with the reference output on either side. It
        /// returns true if the signal on the other side of that bit has a target that is neither a
        /// connector nor an intended target. Returns false when the reference is not on the
        /// connector.
        /// </summary>
        private bool SpecialHandleConnectorConnection(CyPkConnectorCell connectorCell, CyPkVrefCell vrefCell)
        {
            var width = connectorCell.Width;
            int i = 0;
            int found = 0;
            
            for (; i < width; ++i)
            {
                var sig1 = connectorCell.GetSignal1(i);
                var sig2 = connectorCell.GetSignal2(i);

                if (sig1 == vrefCell.Out)
                {
                    found = 1;
                    break;
                }

                if (sig2 == vrefCell.Out)
                {
                    found = 2;
                    break;
                }
            }

            if (found != 0)
            {
                CySignal otherSig = null;

                if (found == 1)
                {
                    otherSig = connectorCell.GetSignal2(i);
                }
                else if (found == 2)
                {
                    otherSig = connectorCell.GetSignal1(i);
                }

	            foreach (var target in otherSig.Targets.NonNull)
	            {
		            if (!(target.Comp is CyPkConnectorCell) && !IsIntendedTarget(vrefCell, target))
		            {
			            return true;
		            }
	            }
            }

            return false;
        }

        /// <summary>
        /// Decides whether a reference feeding an amux is used in an auto-enable way, and warns
        /// about connections that are both intended and routed. On other same-kind, non-auto
        /// references found on mux inputs, it records them in potentialVrefForUpgrade.
        /// </summary>
        private bool SpecialHandleAMuxConnection(Guid vrefGuid, CyPkVrefCell vrefCell, CyPkAmuxCell amuxCell, List<CyPkVrefCell> potentialVrefForUpgrade)
        {
            if (vrefCell.Out.Targets.Count > 2)
            {
                // Ignored targets are subtracted before the limit of 2 is applied. Example: 4
                // targets, one of them a location cell, leaves 3, which is reported and returns
                // false.
                int record = ContainsIgnoredTargets(vrefCell.Out.Targets);

                if ((vrefCell.Out.Targets.Count - record) > 2)
                {
                    mpr.InvalidAutoEnableVrefConnection(CyFitter.DsFitMsgMgr, m_appName, (string)vrefCell.Name, (string)amuxCell.Name, (string)vrefCell.Out.Name);
                    return false;
                }
            }

            if (amuxCell.IsHardwareControl)
            {
                // For a hardware-controlled amux, the result is true only when the amux output is
                // the reference output.
                return amuxCell.Vout == vrefCell.Out;
            }

            // With only one input active, any non-amux, non-net-join load on the output that is
            // not an intended target makes the result true.
            if (amuxCell.OnlyOneInputActive)
            {
                foreach (var p in amuxCell.Vout.Targets)
                {
                    if (!(p.Comp is CyPkAmuxCell))
                    {
                        if (p.Comp is CyPkConnectorCell && (p.Comp as CyPkConnectorCell).IsNetJoin)
                            continue;

                        if (!IsIntendedTarget(vrefCell, p))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            else
            {
                // Otherwise both the output loads and every mux input's loads are checked. An
                // intended target warns, and any unintended one sets release.
                bool release = false;
                foreach (var p in amuxCell.Vout.Targets)
                {
                    if (!(p.Comp is CyPkAmuxCell))
                    {
                        if (p.Comp is CyPkConnectorCell  && (p.Comp as CyPkConnectorCell).IsNetJoin)
                            continue;
                        
                        if (IsIntendedTarget(vrefCell, p))
                        {
                            mpr.ConfusingAutoEnableVrefConnection(CyFitter.DsFitMsgMgr, m_appName, (string)vrefCell.Name, (string)p.Comp.Name, (string)amuxCell.Name);
                        }
                        else
                        {
                            release = true;
                        }
                    }
                }

                CySignal muxin;
                for (int i = 0; i < amuxCell.MuxinWidth; ++i)
                {
                    muxin = amuxCell.GetMuxin(i);

                    foreach (var t in muxin.Targets)
                    {
                        // Note: there is a change that another vref cell will be used,
                        // make note of this reguardless, as we may need to transfer this vref to become a auto-vref soon 
                        if (!(t.Comp is CyPkAmuxCell))
                        {
							if (t.Comp is CyPkConnectorCell && (t.Comp as CyPkConnectorCell).IsNetJoin)
                                continue;
                            
                            if (t.Comp is CyPkVrefCell)
                            {
                                if (t.Comp != vrefCell)
                                {
                                    var refr = t.Comp as CyPkVrefCell;
                                    if (refr.Id.Guid == vrefGuid && !refr.IsAutoEnableVrefCell)
                                    {
                                        potentialVrefForUpgrade.Add(refr);
                                    }
                                }
                            }
                            else
                            {
                                if (IsIntendedTarget(vrefCell, t))
                                {
                                    mpr.ConfusingAutoEnableVrefConnection(CyFitter.DsFitMsgMgr, m_appName, (string)vrefCell.Name, (string)t.Comp.Name, (string)amuxCell.Name);
                                }
                                else
                                {
                                    release = true;
                                }
                            }
                        }
                    }
                }
                return release;
            }
        }

        /// <summary>
        /// Counts targets that are location cells, stay-awake cells or net-join connectors.
        /// </summary>
        private static int ContainsIgnoredTargets(IList<CyPort> targets)
        {
            int ret = 0;

            foreach (var port in targets)
            {
                
                if (port.Comp is CyPkAnalogLocationCell || port.Comp is CyPkStayAwakeCell)
                {
                    ++ret;
                }
				if (port.Comp is CyPkConnectorCell)
				{
					CyPkConnectorCell conn = port.Comp as CyPkConnectorCell;
					if (conn.IsNetJoin)
					{
						++ret;
					}
				}
            }

            return ret;
        }

		/// <summary>
		/// Keeps only the static groups, then collapses each group with more than one location cell
		/// into a single one. Exclusive-use cells are reported against every other cell in their
		/// group. The first cell with a Connect signal is kept, later cells' loads move to that
		/// signal, and every other cell is destroyed.
		/// </summary>
		private void CollapseAnalogConstraintCells(CyDictionary<string, CyVector<CyPkAnalogLocationCell>> analogConstraintTrack)
		{
            GrabStaticAnalogConstraintCells(ref analogConstraintTrack);

			foreach( var value in analogConstraintTrack.Values )
			{
				if (value.Count > 1)
				{
					CySignal existingSig = null;
					int exIndex = -1;
					for (int i = 0;  i < value.Count;  ++i)
					{
						var location = value[i];
                        
						if (location.IsExclusiveUse)
						{
							var app = CyApp.GetCurrentApp();
                            foreach (var other in value)
                            {
                                if (location != other)
                                {
                                    mpr.ExclusiveConstraintConflict(CyFitter.DsFitMsgMgr, app.ExecutableName, location.LocationName, (string)other.Name, (string)location.Name);
                                }
                            }
						}

						if (existingSig == null && location.Connect != null)
						{
							existingSig = location.Connect;
							exIndex = i;
						}
					}
					if (existingSig != null)
					{
						for (int i = exIndex+1; i < value.Count;  ++i)
						{
							if (value[i].Connect != null)
							{
								var targets = new CyVector<CyPort>(value[i].Connect.Targets);

								foreach (CyPort target in targets)
								{
									// A cell's own port is skipped, so only outside loads are
									// moved before the cell is destroyed.
									if (target != null && target.Comp != value[i])
									{
										target.Signal = existingSig;
									}
								}
							}
						}
					}
					// When no cell had a Connect signal, exIndex is -1 and every cell in the group
					// is destroyed. Example: of 3 cells with the first Connect at index 1, index
					// 2's loads move and cells 0 and 2 are destroyed.
					for (int i = 0;  i < value.Count;  ++i)
					{
						if (i != exIndex)
						{
							DestroyComp(value[i]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces the caller's dictionary through ref with one that holds only the groups whose
		/// first cell is static. Non-static groups are therefore left out of the collapse.
		/// </summary>
		private void GrabStaticAnalogConstraintCells(ref CyDictionary<string, CyVector<CyPkAnalogLocationCell>> analogConstraintTrack)
		{
            var newTrack = new CyDictionary<string, CyVector<CyPkAnalogLocationCell>>();

		    foreach (var key in analogConstraintTrack.Keys)
		    {
		        var vector = analogConstraintTrack[key];
                if (IsStaticAnalogConstraintCell( vector[0] ))
                {
                    newTrack.Add(key,analogConstraintTrack[key]);
                }
		    }

		    analogConstraintTrack = newTrack;
        }

		/// <summary>
		/// A legacy cell is static unless it sits on an amux port that is not the amux's mouth.
		/// Other cells follow their IsAlwaysStatic flag.
		/// </summary>
		private bool IsStaticAnalogConstraintCell(CyPkAnalogLocationCell cell)
		{
		    if (cell.IsLegacy)
            {
                foreach (CyPort lcPort in cell.Connect.Targets)
                {
                    //legacy logic
                    if (lcPort.Comp.CompDef == CompDefAmuxCell)
                    {
                        CyPkAmuxCell newAmux = lcPort.Comp as CyPkAmuxCell;
                        if (!newAmux.IsMouth(lcPort))
                        {
                            return false;
                        }
                    }                    
                }

                return true;
            }

            return cell.IsAlwaysStatic;
		}

		protected override Device.FitterPSoC.Common.Arch.CyPkFFBLocation ParseFFBLocation(string loc, byte chipId)
		{
			// Delegates to the location type's string parser with the given chip ID.
			return CyPkFFBLocation.CreateFromString(loc, chipId);
		}
	}
}
