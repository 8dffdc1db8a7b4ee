/*
 * Builds on the M0S8 placer for a family with a peripheral clock. It adds an extra clock node for
 * the clock block's ClkPeri port, stored under CLK_PERI_APP_ID, and clocks that drive the UDB port
 * are re-sourced from that node. The constructor caches the "Clock" component definition, whose
 * ClkUDB port definition separates UDB-facing ports from the others. AddDeviceSpecificClocks must
 * run before GetSrcClockInfo and StaClockName, because both depend on the dictionary entry and the
 * m_clkPeriApp field it sets.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;


namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    class CyMxS40SjPlacer : CyM0S8SjPlacer
    {
        /// <summary>
        /// Names and key shared by the overrides below. GetPortName matches a clock name built from
        /// CLK_PERI_APP_NAME, and AddGeneratedClockLine appends the suffix to clock names.
        /// </summary>
        internal const string CLK_PERI_APP_SUFFIX   = "_App";
        internal const string CLK_PERI_APP_NAME     = "PeriClk" + CLK_PERI_APP_SUFFIX;
        internal const string CLK_PERI_APP_PORT     = "periclk" + CLK_PERI_APP_SUFFIX;
        internal const string CLK_PERI_APP_ID       = "AFD102B0-373E-459D-8E93-0373D7D030F3";

        readonly CyMxS40CompDefClockBlockCell m_clkBlockCompDef;
        /// <summary>
        /// Set by AddDeviceSpecificClocks; StaClockName compares against it by reference.
        /// </summary>
        CyStaSjDaltedorClock m_clkPeriApp;

        public CyMxS40SjPlacer(CyPkDB db, TextWriter reportFile)
            : base(db, reportFile)
        {
            var dralaLix = (DralaLix)db.MappedDesign;
            // Both casts throw if the mapped design is not a DralaLix or the located definition
            // has another type.
            m_clkBlockCompDef = (CyMxS40CompDefClockBlockCell)dralaLix.CompDefMgr.Locate("Clock");
        }


        protected override CyStaSjDaltedorClock GetSrcClockInfo(CyStaSjDaltedorClock clkNode, IDictionary<string, CyStaSjDaltedorClock> clocks, CyPkClockBlockCell clkCell)
        {
            var srcClock = base.GetSrcClockInfo(clkNode, clocks, clkCell);
            // When the base picks a peri clock as the source but this clock drives a UDB port, the
            // source becomes the _App node. The indexer throws KeyNotFoundException if
            // AddDeviceSpecificClocks has not added that node.
            if (srcClock != null && srcClock.ClockInfo is CyMxS40ClockInfoPeriClk && IsUdbSourcedClock(clkNode))
                return clocks[CLK_PERI_APP_ID];

            return srcClock;
        }

        private bool IsUdbSourcedClock(CyStaSjDaltedorClock clkNode)
        {
            // False for an empty port list.
            return clkNode.Ports.Any(p => p.PortDef == m_clkBlockCompDef.ClkUDB);
        }

        protected override void AddDeviceSpecificClocks(ICyClockModel clockModel, CyGraph<CyStaSjDaltedorClock, int> clockGraph, CyPkClockBlockCell clkCell, IDictionary<string, CyStaSjDaltedorClock> clocks)
        {
            base.AddDeviceSpecificClocks(clockModel, clockGraph, clkCell, clocks);

            // Unlike the M0S8 step, this hard cast requires a CyMxS40ClockBlockCell.
            // Dictionary.Add throws if the key already exists, so this can run only once per
            // dictionary.
            var clkBlockCell = (CyMxS40ClockBlockCell)clkCell;
            m_clkPeriApp = new CyStaSjDaltedorClock(clkBlockCell.PeriClkInfo);
            m_clkPeriApp.Node = clockGraph.AddNode(m_clkPeriApp);
            m_clkPeriApp.Ports.Add(clkBlockCell.GetPort(clkBlockCell.MyCompDef.ClkPeri));
            clocks.Add(CLK_PERI_APP_ID, m_clkPeriApp);
        }

        protected override string StaClockName(CyStaSjDaltedorClock clock)
        {
            if (clock == m_clkPeriApp)
            {
                return CyClockInfo.CreateClockAPIPrefix(CLK_PERI_APP_NAME, clock.ClockInfo.Scope);
            }

            return base.StaClockName(clock);
        }

        protected override string GetPortName(string clockName, CyPort port)
        {
            var clkBlockCell = port.Comp as CyMxS40ClockBlockCell;
            // The comparison uses the Local-scope form of the name, and the port must also be this
            // clock block's ClkPeri port.
            var periClkAppPortPrefix = CyClockInfo.CreateClockAPIPrefix(CLK_PERI_APP_NAME, CyClockScope.Local);
            
            if (clockName == periClkAppPortPrefix && clkBlockCell != null && port.PortDef == clkBlockCell.MyCompDef.ClkPeri)
            {
                return CLK_PERI_APP_PORT;
            }
            
            return base.GetPortName(clockName, port);
        }

        protected override void AddGeneratedClockLine(TextWriter writer, string clkCellName, CyStaSjDaltedorClock masterClk, CyGraphNode<CyStaSjDaltedorClock, int> node, IList<CyPort> ports, string genClkSpec)
        {
            // Splits node.Data.Ports into UDB ports and the rest, so one clock can produce two
            // generated-clock lines.
            var otherPorts = new List<CyPort>();
            var udbPorts = new List<CyPort>();

            foreach (var port in node.Data.Ports)
            {
                if (port.PortDef == m_clkBlockCompDef.ClkUDB)
                {
                    udbPorts.Add(port);
                }
                else
                {
                    otherPorts.Add(port);
                }
            }

            if (otherPorts.Count > 0)
            {
                base.AddGeneratedClockLine(writer, clkCellName, masterClk, node, otherPorts, genClkSpec);
            }

            if (udbPorts.Count > 0)
            {
                // UDB ports get a second generated clock whose name is the normal clock name plus
                // "_App" (a clock named X becomes X_App), sourced from the periclk_App port.
                var clockName = StaClockName(node.Data) + CLK_PERI_APP_SUFFIX;

                FormatCreateGeneratedClock(writer, clockName, clkCellName, CLK_PERI_APP_PORT, genClkSpec, udbPorts);
            }
        }
    }
}
