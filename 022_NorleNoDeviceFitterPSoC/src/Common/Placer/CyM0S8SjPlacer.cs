/*
 * Extends the shared sj placer clock setup for one device family. When the clock block is a HOBTO
 * cell, it adds the global clocks made by the clock generator block to the clock graph. After the
 * base class builds the clocks, it removes the clock named by the clock block's ClkFF port through
 * WriteAndRemoveAsyncClocks. Both methods are overrides, so the base class decides when they run,
 * and both read and update the same clocks dictionary keyed by clock id.
 */
using System.Collections.Generic;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    class CyM0S8SjPlacer : CySjPlacer
    {
        public CyM0S8SjPlacer(CyPkDB db, TextWriter reportFile) : base(db, reportFile) { }

        /// <summary>
        /// Acts only when clkCell is a CyHOBTOClockBlockCell; any other cell leaves the graph and
        /// the dictionary unchanged. Each qualifying output port of the generator block adds a port
        /// to its clock's Ports list.
        /// </summary>
        protected override void AddDeviceSpecificClocks(ICyClockModel clockModel, CyGraph<CyStaSjDaltedorClock, int> clockGraph, CyPkClockBlockCell clkCell, IDictionary<string, CyStaSjDaltedorClock> clocks)
        {
            CyHOBTOClockBlockCell hobtoClkBlock = clkCell as CyHOBTOClockBlockCell;
            if (hobtoClkBlock != null)
            {
                CyM0S8ClockGenBlockCell genBlock = hobtoClkBlock.ClockGenBlockCell;
                foreach (var outClockPort in genBlock.Ports)
                {
                    if (outClockPort.Direction != CyDirection.OUT)
                    {
                        continue;
                    }
                    var genClkInfo = genBlock.GetClockInfo(outClockPort);
                    // Skips ports with no clock info, disabled clocks, periods at or below 0.001,
                    // clocks that are not CyClockInfo2Existing, and clocks whose scope is not
                    // Global.
                    if (genClkInfo == null || !genClkInfo.Enabled || genClkInfo.ActualPeriod <= 0.001 || !(genClkInfo is CyClockInfo2Existing) || genClkInfo.Scope != CyClockScope.Global)
                    {
                        continue;
                    }
                    CyStaSjDaltedorClock clk;
                    // Reuses an existing entry, so a clock reached from several output ports gets
                    // one graph node that collects all of those ports.
                    if (!clocks.TryGetValue(genClkInfo.Id, out clk))
                    {
                        clk = new CyStaSjDaltedorClock(genClkInfo);
                        clk.Node = clockGraph.AddNode(clk);
                        clocks.Add(genClkInfo.Id, clk);
                    }
                    // The source clock type decides which port is attached. A digital-signal
                    // source attaches the generator's own output port, and a pin source attaches
                    // the pad port of the IO cell driving the matching input. Any other source
                    // type leaves the clock in the graph with no port added here.
                    var sourceClkInfo = clockModel.GetClockInfoQueryByID(genClkInfo.SrcClkID);

                    if (sourceClkInfo is CyClockInfo2SourceOnlyDigSig)
                    {
                        clk.Ports.Add(outClockPort);
                    }
                    else if (sourceClkInfo is CyClockInfo2SourceOnlyPin)
                    {
                        // The input port is looked up at the output port's Offset, so output n
                        // pairs with input n.
                        CyPort genClkInPort = genBlock.GetPort(genBlock.MyCompDef.GenClkIn, outClockPort.Offset);
                        if (genClkInPort.Signal != null && genClkInPort.Signal.Source != null)
                        {
                            // The cast throws InvalidCastException if the signal's driver is not a
                            // CyPkIOCell.
                            var comp = (CyPkIOCell)genClkInPort.Signal.Source.Comp;
                            var port = comp.GetPort(comp.MyCompDef.Pad);
                            clk.Ports.Add(port);
                        }
                    }
                }
            }
        }

        protected override CyGraph<CyStaSjDaltedorClock, int> GetClocks(ICyClockModel clockModel, CyPkClockBlockCell clkCell, TextWriter writer, CyStaModel staModel, out IDictionary<string, CyStaSjDaltedorClock> clocks, out CyStaSjDaltedorClock masterClk)
        {
            CyGraph<CyStaSjDaltedorClock, int> clockGraph = base.GetClocks(clockModel, clkCell, writer, staModel, out clocks, out masterClk);
            // Only a CyM0S8CompDefClockBlockCell definition triggers the removal; any other
            // definition returns the base result untouched.
            var clkBlockCell = clkCell.CompDef as CyM0S8CompDefClockBlockCell;
            if (clkBlockCell != null)
            {
                // One clock is fixed to the FFB
                var fclks = new List<string> { clkBlockCell.ClkFF.Name };
                WriteAndRemoveAsyncClocks(writer, clocks, fclks, "FFB");
            }

            return clockGraph;
        }
    }
}
