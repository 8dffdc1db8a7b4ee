/*
 * Works out which clock times a given port in a PSoC 3 mapped design. The constructor finds the
 * first clock block component and caches its bus clock port and its digital global clock ports,
 * which the later lookups use. CommonClock walks from a port to its signal's driver and picks a
 * clock based on the driving component's kind. For registered cells it recurses into their clock
 * pin, and for macrocells it recurses into the source ports that SourcePorts returns. A per-query
 * dictionary caches each port's result, and a null placeholder stored before recursing stops
 * loops. CombineClocks reduces several clocks to one, falling back to the bus clock or to null.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using ICyStaClockFinder = NorleNo.Device.FitterPSoC.Common.TimingAnalyzer.ICyPkClockFinder;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// This class is used to find the true clock of the port for PSoC 3
    /// </summary>
    internal class CyP3ClockFinder : ICyStaClockFinder
    {
        /// <summary>
        /// Set from the first component whose definition name matches in the constructor, and left
        /// null if none matches.
        /// </summary>
        private CyPkClockBlockCell m_clockBlock;
        /// <summary>
        /// The signal on this port is the fallback clock for cells with no clock configured, and
        /// the result when compatible clocks are merged.
        /// </summary>
        private CyPort m_clkBus;
        /// <summary>
        /// One entry per index below GetDGlbClkPortWidth. CombineClocks checks a clock's source
        /// against this array to treat it as a digital global clock.
        /// </summary>
        private CyPort[] m_dclkGlb;

        public CyP3ClockFinder(DralaLix design)
        {
            foreach (CyComp comp in design.CompMgr)
            {
                // Only the first matching component is used, because the break ends the scan.
                if (comp.CompDef.Name == "clockblockcell" ||
                    comp.CompDef.Name == "m0s8clockblockcell" ||
                    comp.CompDef.Name == "Clock")
                {
                    this.m_clockBlock = (CyPkClockBlockCell)comp;
                    m_clkBus = m_clockBlock.GetClkBusGlbPort();
                    m_dclkGlb = new CyPort[m_clockBlock.GetDGlbClkPortWidth()];
                    for (int i = 0; i < m_dclkGlb.Length; i++)
                    {
                        m_dclkGlb[i] = m_clockBlock.GetDGlbClkPort(i);
                    }
                    break;
                }

            }
        }

        
        /// <summary>
        /// Determines if this port is timed off of this clock?
        /// </summary>
        /// <param name="port">Port to Check</param>
        /// <param name="clock">Clock to Check</param>
        /// <returns>true if this port is timed off of this clock</returns>
        public bool IsClockedBy(CyPort port, CySignal clock)
        {
            // A fresh map per query keeps one search from reusing another's results. After the
            // walk it holds every visited port with its resolved clock.
            Dictionary<CyPort, CySignal> portClockMap = new Dictionary<CyPort, CySignal>();
            CySignal source = CommonClock(port, portClockMap, clock);

            // With a null clock, any resolved source counts as a match. Otherwise the top-level
            // result must be the same signal.
            if (source == clock || clock == null && source != null)
            {
                return true;
            }
            // A match on any intermediate port also counts. For example, a macrocell may merge two
            // inputs into the bus clock while one input resolved to the searched clock; that
            // input's entry makes this return true.
            foreach (CySignal s in portClockMap.Values)
            {
                if (s == clock)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines if this port is clocked by the same clock as the others? 
        /// If relationship can not be determined, NULL is returned
        /// </summary>
        /// <param name="port">port</param>
        /// <returns>Clock source</returns>
        public CySignal CommonClock(CyPort port)
        {
            // There is no clock to search for here, so drivers of an unrecognised kind resolve to
            // null.
            return CommonClock(port, new Dictionary<CyPort, CySignal>(), null);
        }
        /// <summary>
        /// Returns the clock for a port, or null when it cannot be determined. clkSearch only
        /// affects drivers of unrecognised kinds.
        /// </summary>
        private CySignal CommonClock(CyPort port, IDictionary<CyPort, CySignal> portClockMap, CySignal clkSearch)
        {
            if (port == null)
            {
                return null;
            }

            CySignal retVal = null;
            // A cache hit also returns the null placeholder of a port that is still being
            // resolved, which is how cycles end.
            if (portClockMap.TryGetValue(port, out retVal))
            {
                return retVal;
            }

            retVal = null;

            // The placeholder is stored before any recursion, so a path that loops back to this
            // port gets null instead of recursing forever.
            portClockMap.Add(port, null);
            // A port that is not the driver of its own signal takes the clock of that driver, and
            // the result is cached for this port too.
            if (port != port.Signal.Source)
            {
                retVal = CommonClock(port.Signal.Source, portClockMap, clkSearch);
                portClockMap[port] = retVal;
                return retVal;
            }
            
            // From here the port drives its own signal, and the result depends on the driving
            // component's definition name.
            switch (port.Comp.CompDef.Name)
            {
                case "Clock":
                case "clockblockcell":
                case "m0s8clockblockcell":
                case "m0s8clockgenblockcell":
                case "CLK_GEN":
                    // Clock generator outputs are themselves the clock.
                    retVal = port.Signal;
					break;
				case "iocell":
					CyPkIOCell cell = (CyPkIOCell)port.Comp;
					CyPolarity pol;
					// The IO cell's input clock is used, or the bus clock when it has none. When
					// no input sync is needed, the FB signal is returned instead.
					CySignal clk = cell.GetInClock(out pol);
					if (clk == null)
					{
                        clk = m_clkBus.Signal;
					}
					retVal = cell.InSyncNeeded ? clk : cell.FB;
					break;
                case "controlcell":
                    CyPolarity ctlPol;
                    // For control, count7, sync and status cells, a null GetClock result falls
                    // back to the bus clock. Otherwise that value only signals that a clock is
                    // present: it is replaced by a recursive trace of the cell's clock pin, so the
                    // root clock is returned rather than the signal directly connected.
                    retVal = ((CyPkControlCell)port.Comp).GetClock(out ctlPol);
                    if (retVal == null)
                    {
                        retVal = m_clkBus.Signal;
                    }
                    else
                    {
                        retVal = CommonClock(port.Comp.GetPort(((CyPkControlCell)port.Comp).MyCompDef.Clock), portClockMap, clkSearch);
                    }
					break;
				case "count7cell":
					CyPolarity cntPol;
					retVal = ((CyPkCount7Cell)port.Comp).GetClock(out cntPol);
                    if (retVal == null)
                    {
                        retVal = m_clkBus.Signal;
                    }
                    else
                    {
                        retVal = CommonClock(port.Comp.GetPort(((CyPkCount7Cell)port.Comp).MyCompDef.Clock), portClockMap, clkSearch);
                    }
					break;
				case "synccell":
					CyPolarity syncPol;
					retVal = ((CyPkSyncCell)port.Comp).GetClock(out syncPol);
                    if (retVal == null)
                    {
                        retVal = m_clkBus.Signal;
                    }
                    else
                    {
                        retVal = CommonClock(port.Comp.GetPort(((CyPkSyncCell)port.Comp).MyCompDef.Clock), portClockMap, clkSearch);
                    }
					break;
				case "datapathcell":
					CyPkDatapathCell dpcell = (CyPkDatapathCell)port.Comp;
					// Registered datapath outputs trace the cell clock. Unregistered outputs are
					// sorted by which combinational FIFO status output they are.
					bool reg = dpcell.MyCompDef.IsRegistered(port);
					if (!reg)
					{
						CyPkCompDefDatapathCell dpdef = dpcell.MyCompDef;
						CyPortDef portDef = port.PortDef;
						if (portDef == dpdef.f0BlkStatComb ||
							portDef == dpdef.f1BlkStatComb ||
							portDef == dpdef.f0BusStatComb ||
							portDef == dpdef.f1BusStatComb)
						{
							// A block status output whose FIFO is in dynamic mode is timed off the
							// bus clock.
							if (((dpcell.Fifo0Dyn) &&
								((portDef == dpdef.f0BlkStatComb) ||
								 (portDef == dpdef.f0BlkStatComb))) ||
								((dpcell.Fifo1Dyn) &&
								((portDef == dpdef.f1BlkStatComb) ||
								 (portDef == dpdef.f1BlkStatComb))))
							{
								retVal = m_clkBus.Signal;
								// This break leaves the switch directly and skips the registered
								// branch below. The result is still cached after the switch.
								break;
							}
							else if ((portDef == dpdef.f0BlkStatComb) ||
								(portDef == dpdef.f1BlkStatComb))
							{
								// A block status output of an asynchronous or add-sync FIFO is
								// treated as registered and traced through the cell clock below.
								// Otherwise it uses the bus clock.
								if ((dpcell.FifoAsync) || (dpcell.FifoAddSync))
								{
									reg = true;
								}
								else
								{
									retVal = m_clkBus.Signal;
									break;
								}
							}
							else if ((portDef == dpdef.f0BusStatComb) ||
								(portDef == dpdef.f1BusStatComb))
							{
								// Combinational bus status outputs use the bus clock.
								retVal = m_clkBus.Signal;
								break;
							}
						}
						else
						{
							// Any other unregistered datapath output is handled as registered.
							reg = true;
						}
					}

					if (reg)
					{
						CyPolarity pkCell;
						retVal = dpcell.GetClock(out pkCell);
                        if (retVal == null)
                        {
                            retVal = m_clkBus.Signal;
                        }
                        else
                        {
                            retVal = CommonClock(port.Comp.GetPort(dpcell.MyCompDef.Clock), portClockMap, clkSearch);
                        }
					}

					break;
				case "statusicell":
					CyPkStatusICell sestatus = (CyPkStatusICell)port.Comp;
					CyPolarity polSeStatus;
					retVal = sestatus.GetClock(out polSeStatus);
                    if (retVal == null)
                    {
                        retVal = m_clkBus.Signal;
                    }
                    else
                    {
                        retVal = CommonClock(port.Comp.GetPort(sestatus.MyCompDef.Clock), portClockMap, clkSearch);
                    }
					break;
				case "udbclockencell":
					CyPkUdbClockEnableCell enableClk = (CyPkUdbClockEnableCell)port.Comp;
					// A clock-enable cell always takes whatever drives its clock pin, with no bus
					// clock fallback. If GetPort yields null, the null check at the top returns
					// null.
					retVal = CommonClock(port.Comp.GetPort(enableClk.MyCompDef.Clock), portClockMap, clkSearch);
					break;
				case "macrocell":
					// A macrocell output merges the clocks of every source behind its signal.
					// Because allowSync is false, any unsynchronised mix gives null.
					retVal = FindUdbCompClock(port.Signal, portClockMap, false, clkSearch);
					break;
				default:
                    // An unrecognised driver resolves only when its signal is the one being
                    // searched for. Through the public CommonClock, clkSearch is null, and the
                    // signal was already dereferenced above, so the result is null.
                    if (port.Signal == clkSearch)
                    {
                        retVal = port.Signal;
                    }
					break;
			}

            // Replaces the placeholder with the final result.
            portClockMap[port] = retVal;
            return retVal;
        }

        private CySignal FindUdbCompClock(CySignal clockSig, IDictionary<CyPort, CySignal> portClockMap, bool allowSync, CySignal clkSearch)
        {
            // SourcePorts has already replaced registered macrocell outputs by their clock ports,
            // so each entry is resolved as a clock path.
            List<CyPort> sourcePorts = SourcePorts(clockSig);
            List<CySignal> results = new List<CySignal>(sourcePorts.Count);
            for (int s = 0; s < sourcePorts.Count; s++)
            {
                CySignal clk = CommonClock(sourcePorts[s], portClockMap, clkSearch);
                // Unresolved sources are dropped, so they never reach CombineClocks' null branch
                // from here.
                if (clk != null)
                {
                    results.Add(clk);
                }
            }

            return CombineClocks(allowSync, results);
        }

        public CySignal CombineClocks(bool allowSync, params CySignal[] srcClocks)
        {
            return CombineClocks(allowSync, (IEnumerable<CySignal>)srcClocks);
        }

        public CySignal CombineClocks(bool allowSync, IEnumerable<CySignal> srcClocks)
        {
            // After sorting, equal references are adjacent and only the first of each run is kept,
            // so duplicates do not add classification work.
            List<CySignal> sortedClocks = new List<CySignal>(srcClocks);
            sortedClocks.Sort();
            List<CySignal> uniqueStaClocks = new List<CySignal>(sortedClocks.Count);
            for (int u = 0; u < sortedClocks.Count; u++)
            {
                if (u == 0 || sortedClocks[u] != sortedClocks[u - 1])
                {
                    uniqueStaClocks.Add(sortedClocks[u]);
                }
            }

            // An empty input gives null. A single distinct clock is returned unchanged, even if it
            // is not a global clock.
            if (uniqueStaClocks.Count == 0)
            {
                return null;
            }

            if (uniqueStaClocks.Count == 1)
            {
                return uniqueStaClocks[0];
            }

            bool unsync = false;
            bool sync = false;
            bool glb = false;
            // A null or unknown clock sets unsync. A digital global clock sets sync, and also sets
            // unsync if the block reports it as not synchronous. The bus clock sets glb.
            foreach (CySignal clock in uniqueStaClocks)
            {
                if (clock == null)
                {
                    unsync = true;
                }
                else if (-1 != Array.IndexOf(m_dclkGlb, clock.Source))
                {
                    if (!m_clockBlock.IsClockSynchronous(clock.Source))
                    {
                        unsync = true;
                    }
                    sync = true;
                }
                else if (clock == m_clkBus.Signal)
                {
                    glb = true;
                }
                else
                {
                    unsync = true;
                }
            }

            // The bus clock and a digital global clock can be mixed only when the bus clock's
            // source has a divider of 1.
            if (glb)
            {
                if (sync)
                {
                    if (m_clockBlock.GetClockInfo(m_clockBlock.GetClkBusGlb().Source).Divider != 1)
                    {
                        unsync = true;
                    }
                }
            }

            // For example, two synchronous digital global clocks leave unsync false and give the
            // bus clock. The bus clock plus an asynchronous one gives null when allowSync is
            // false, and the bus clock when it is true.
            if (unsync)
            {
                if (allowSync)
                {
                    return m_clkBus.Signal;
                }
                else
                {
                    return null;
                }
            }

            return m_clkBus.Signal;

        }
        
        /// <summary>
        /// Same merge as above, on CyStaSignal values: each clock is classified by its
        /// MappedSignal, and the bus clock is returned as the design's signal looked up by the bus
        /// clock's name.
        /// </summary>
        public CyStaSignal CombineClocks(bool allowSync, IEnumerable<CyStaSignal> srcClocks, CyStaDesign design)
        {
            List<CyStaSignal> sortedClocks = new List<CyStaSignal>(srcClocks);
            sortedClocks.Sort();
            List<CyStaSignal> uniqueStaClocks = new List<CyStaSignal>(sortedClocks.Count);
            for (int u = 0; u < sortedClocks.Count; u++)
            {
                if (u == 0 || sortedClocks[u] != sortedClocks[u - 1])
                {
                    uniqueStaClocks.Add(sortedClocks[u]);
                }
            }

            if (uniqueStaClocks.Count == 0)
            {
                return null;
            }

            if (uniqueStaClocks.Count == 1)
            {
                return uniqueStaClocks[0];
            }

            bool unsync = false;
            bool sync = false;
            bool glb = false;
            foreach (CyStaSignal clock in uniqueStaClocks)
            {
                if (clock == null)
                {
                    unsync = true;
                }
                else if (-1 != Array.IndexOf(m_dclkGlb, clock.MappedSignal.Source))
                {
                    if (!m_clockBlock.IsClockSynchronous(clock.MappedSignal.Source))
                    {
                        unsync = true;
                    }
                    sync = true;
                }
                else if (clock.MappedSignal == m_clkBus.Signal)
                {
                    glb = true;
                }
                else
                {
                    unsync = true;
                }
            }

            if (glb)
            {
                if (sync)
                {
                    if (m_clockBlock.GetClockInfo(m_clockBlock.GetClkBusGlb().Source).Divider != 1)
                    {
                        unsync = true;
                    }
                }
            }

            if (unsync)
            {
                if (allowSync)
                {
                    return design.SigMgr.GetSignal(m_clkBus.Signal.Name);
                }
                else
                {
                    return null;
                }
            }

            return design.SigMgr.GetSignal(m_clkBus.Signal.Name);

        }

        private List<CyPort> SourcePorts(CySignal signal)
        {
            // Each top-level call starts its own visited map.
            return SourcePorts(signal, new Dictionary<CyPort, bool>());
        }

        /// <summary>
        /// Gets the ports driving a signal. Map macros to the clock input.
        /// </summary>
        private List<CyPort> SourcePorts(CySignal signal, Dictionary<CyPort, bool> visited)
        {
            List<CyPort> sourcePorts = new List<CyPort>();
            CyPort sourcePort = signal.Source;
            bool visitedPort;
            // A port that has already been expanded adds nothing the second time, which ends loops
            // through combinational macrocells.
            if (visited.TryGetValue(sourcePort, out visitedPort))
            {
                if (visitedPort)
                {
                    return sourcePorts;
                }
            }
            visited[sourcePort] = true;

            CyPort clkPort = null;
            // Non-macrocell drivers are returned as they are. Macrocells are either expanded or
            // mapped to their clock port.
            CyPkMacroCell macro = sourcePort.Comp as CyPkMacroCell;
            if (macro != null)
            {
                CyPkCompDefMacroCell macroDef = macro.MyCompDef;
                // A carry-out, or a Q output when RegMode is 0, is combinational, so the search
                // recurses into the signals on the listed data, carry, capture and async set/reset
                // inputs.
                if (sourcePort.PortDef == macroDef.Cout ||
                    (sourcePort.PortDef == macroDef.Q &&
                    macro.RegMode == 0)) // combinatorial, so q is not considered a sequential signal
                {
                    foreach (CyPort port in macro.Ports)
                    {
                        if (port.Signal != null)
                        {
                            if (port.PortDef == macroDef.Main ||
                                port.PortDef == macroDef.Cin ||
                                port.PortDef == macroDef.Cpt0 ||
                                port.PortDef == macroDef.Cpt1 ||
                                port.PortDef == macroDef.AP ||
                                port.PortDef == macroDef.AR)
                            {
                                sourcePorts.AddRange(SourcePorts(port.Signal, visited));
                            }
                        }
                    }
                }
                else if ((clkPort = macro.GetPort(macroDef.Clk, 0)) != null)
                {
                    sourcePorts.Add(clkPort);
                }
            }
            else
            {
                sourcePorts.Add(sourcePort);
            }

            return sourcePorts;
        }
    }
}
