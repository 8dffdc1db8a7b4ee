/*
 * After the base class builds the clock graph, removes three clocks from the clocks dictionary
 * when the clock block uses a CyP3CompDefClockBlockCell definition. These are the clocks named by
 * its Dclk, Aclk and ClkBus ports, and they are passed to WriteAndRemoveAsyncClocks with the label
 * "routed".
 */
using System.Collections.Generic;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.Mapped;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;


namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    class CyP35SjPlacer : CySjPlacer
    {
        public CyP35SjPlacer(CyPkDB db, TextWriter reportFile) : base(db, reportFile) { }

        protected override CyGraph<CyStaSjDaltedorClock, int> GetClocks(ICyClockModel clockModel, CyPkClockBlockCell clkCell, TextWriter writer, CyStaModel staModel, out IDictionary<string, CyStaSjDaltedorClock> clocks, out CyStaSjDaltedorClock masterClk)
        {
            // This override returns the graph exactly as the base built it; it only changes the
            // clocks dictionary and writes output.
            CyGraph<CyStaSjDaltedorClock, int> clockGraph = base.GetClocks(clockModel, clkCell, writer, staModel, out clocks, out masterClk);
            var clkBlockCell = clkCell.CompDef as CyP3CompDefClockBlockCell;
            if (clkBlockCell != null)
            {
                // Three clocks fixed as being routed.
                var pclks = new List<string> { clkBlockCell.Dclk.Name, clkBlockCell.Aclk.Name, clkBlockCell.ClkBus.Name };
                WriteAndRemoveAsyncClocks(writer, clocks, pclks, "routed");
            }

            return clockGraph;
        }
    }
}
