/*
 * Base class for generators that build a CySjArch block-level architecture of the mapped chip for
 * the switch-based router. The constructor fixes the layout dimensions. Generate loads the route
 * timing parameters or falls back to zero delays. It then asks the derived MakeChip for the top
 * block, optionally runs DisabledSwitchTest, and writes the architecture file. Static helpers
 * build instance, signal, clock and wrapper port names, and create block ports from component
 * definitions. RouteParam and RouteRcParam are filled only by Generate, before MakeChip runs, so
 * derived code reads them there.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.Common.Router {
    /// <summary>
    /// Base class for creating Switch-Based router block-level architecture.
    /// </summary>
    internal abstract class CyPkSjArchGeneratorBase : ICySjArchGenerator {
        /// <summary>
        /// Fixed field widths that the constructor sums into UDB_WIDTH.
        /// </summary>
        protected const int DP_WIDTH = 12;
        protected const int STAT_WIDTH = 8;
        protected const int CTRL_WIDTH = 8;
        protected const int CLKRESET_WIDTH = 4;
        /// <summary>
        /// These sizes are readonly and computed once in the constructor from one another.
        /// </summary>
        protected readonly int LAB_WIDTH;
        protected readonly int UDB_WIDTH;
        protected readonly int UDB_TILE_WIDTH;

        protected readonly int UDB_HEIGHT;
        protected readonly int HC_HEIGHT;
        protected readonly int UDB_PAIR_HEIGHT;
        protected readonly int DSI_HEIGHT;
        protected readonly CyPkDB m_db;
        protected readonly CySjArch m_arch;
        /// <summary>
        /// Null until Generate fills it, either from timing data or with zero delays.
        /// </summary>
        private IDictionary<CyPkRouteParam, CyStaDelay> m_routeParam;
        private IDictionary<CyPkRouteRCParam, CyStaDelay> m_routeRcParam;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="db"></param>
        public CyPkSjArchGeneratorBase(CyPkDB db) {
            m_db = db;
            // The architecture is named after the hardware die of the mapped chip.
            m_arch = new CySjArch(m_db.MappedDesign.Chip.DeviceNode.HardwareDie.Name);
            LAB_WIDTH = 16;
            // 2*16 + 12 + 8 + 8 + 4 = 64.
            UDB_WIDTH = 2 * LAB_WIDTH + DP_WIDTH + STAT_WIDTH + CTRL_WIDTH + CLKRESET_WIDTH;
            // 2*64 + 32 = 160.
            UDB_TILE_WIDTH = 2 * UDB_WIDTH + 32;
            UDB_HEIGHT = 192;
            HC_HEIGHT = 96;
            // 2*192 + 96 = 480.
            UDB_PAIR_HEIGHT = 2 * UDB_HEIGHT + HC_HEIGHT;
            DSI_HEIGHT = 96;
        }

        // routeParam is only available after calling Generate.
        protected IDictionary<CyPkRouteParam, CyStaDelay> RouteParam {
            get { return m_routeParam; }
        }
        protected IDictionary<CyPkRouteRCParam, CyStaDelay> RouteRcParam {
            get { return m_routeRcParam; }
        }


        // overridden by derived classes

        public abstract ICySjRouterDb CreateRouterDb(bool wasSuccessful);

        /// <summary>
        /// Retrieves the dictionary (from the delay file) that denotes the switches that are disabled for various DesignPlot archs
        /// </summary>
        /// <param name="design">The design</param>
        /// <returns>Dictionary of switches and minimum widths</returns>
        public abstract IDictionary<string, int> GetExcludedSwitches(CyStaDesign design);

        /// <summary>
        /// Makes the architecture.
        /// </summary>
        /// <returns></returns>
        protected abstract CySjBlockType MakeChip();

        /// <summary>
        /// Derived class can implement to create additional test case.
        /// </summary>
        protected abstract void DisabledSwitchTest();


        /// <summary>
        /// Create instance name which may or may not be wide.
        /// </summary>
        /// <param name="baseName"></param>
        /// <param name="idx"></param>
        /// <returns></returns>
        public static string CreateInstanceName(string baseName, int idx) {
            // A negative index means a scalar name: ("a", -1) gives "a", and ("a", 3) gives
            // "a[3]".
            if (idx < 0) {
                return baseName;
            }
            return string.Format("{0}[{1}]", baseName, idx);
        }

        /// <summary>
        /// Create signal name which may or may not be wide ("_0" instead of "[0]").
        /// </summary>
        /// <param name="baseName"></param>
        /// <param name="idx"></param>
        /// <returns></returns>
        public static string CreateSignalName(string baseName, int idx) {
            // Same rule with an underscore: ("d", 2) gives "d_2", and ("d", -1) gives "d".
            if (idx < 0) {
                return baseName;
            }
            return string.Format("{0}_{1}", baseName, idx);
        }

        /// <summary>
        /// For example, "clk" becomes "clk_n". AddPortsForBlock uses this for inverting clock pins.
        /// </summary>
        public static string GetInvertedClockName(string clockName) {
            // Clocks don't need to be unique, so append to the end not full path.
            return clockName + "_n";
        }

        public static string GetBlockWrapperPortName(CySjInst inst, CySjPort ffbPort) {
            return GetBlockWrapperPortName(inst.Name, ffbPort.Name);
        }
        /// <summary>
        /// Plain concatenation with no separator: "u0" and "clk" give "u0clk".
        /// </summary>
        public static string GetBlockWrapperPortName(string instName, string ffbPortName) {
            return instName + ffbPortName;
        }

        /// <summary>
        /// Creates one block port per digital port bit, skipping analog ports and any names in
        /// exclude. Extra clock ports are added only for scalar ports.
        /// </summary>
        public static void AddPortsForBlock(CySjBlockType block, CyCompDef compDef, HashSet<string> exclude = null) {
            foreach (CyPortDef portDef in compDef.PortDefs) {
                if (!portDef.IsDigital) {
                    continue;
                }
                if (exclude != null && exclude.Contains(portDef.Name)) {
                    continue;
                }
                if (portDef.IsWide) {
                    // A wide port's width is its fixed width or, otherwise, the value from
                    // PortDefWidthFixup. Each bit becomes its own port, so width 3 on "d" gives
                    // d_0, d_1 and d_2.
                    int width = portDef.IsFixedWidth ? portDef.FixedWidth : CyPkStaDesign.PortDefWidthFixup(compDef, portDef);
                    for (int i = 0; i < width; i++) {
                        string name = CreateSignalName(portDef.Name, i);
                        block.CreatePort(name, portDef.Direction);
                    }
                } else {
                    block.CreatePort(portDef.Name, portDef.Direction);
                    // An inverting clock pin also gets a "<name>_n" port in the same direction.
                    if ((portDef.ClockFlags & CyCompDevParam.ClockFlags.InvertingClockPin)
                        == CyCompDevParam.ClockFlags.InvertingClockPin) {
                        block.CreatePort(GetInvertedClockName(portDef.Name), portDef.Direction);
                    }
                    // Both ExternalDefault and ClockPin must be set. The port then adds a
                    // fixed-name "extclk" port, plus "extclk_n" if it is also inverting.
                    if ((portDef.ClockFlags & (CyCompDevParam.ClockFlags.ExternalDefault | CyCompDevParam.ClockFlags.ClockPin))
                        == (CyCompDevParam.ClockFlags.ExternalDefault | CyCompDevParam.ClockFlags.ClockPin)) {
                        block.CreatePort("extclk", portDef.Direction);
                        if ((portDef.ClockFlags & CyCompDevParam.ClockFlags.InvertingClockPin)
                            == CyCompDevParam.ClockFlags.InvertingClockPin) {
                            block.CreatePort(GetInvertedClockName("extclk"), portDef.Direction);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Generates the architecture.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public CyErr Generate(string filename) {
            CyErr res = CyErr.Ok;
            CyStaTimingInfo info;
            if (m_db.MappedDesign.Chip.Params.StaDataFile == "<none>") {
                InitializeEmptyTimingParams();
            } else {
                res = CyStaParamUtil.LoadTimingInfoForSelectedDeviceAndCond(m_db, out info);
                if (res.IsOk) {
                    // The route delay tables are read from the sections named "Route" and
                    // "RouteRC".
                    m_routeParam = info.GetParamDict<CyPkRouteParam>("Route");
                    m_routeRcParam = info.GetParamDict<CyPkRouteRCParam>("RouteRC");
                } else {
                    // A load failure is not fatal: delays fall back to zero and res is reset to
                    // Ok. The no-timing message is reported only when the device has nonzero UDB
                    // columns and rows.
                    InitializeEmptyTimingParams();
                    var devParams = m_db.MappedDesign.Chip.DeviceNode.DeviceParams;
                    // Probably a loosely-coupled die for which we don't have sta_data.garberia. 
                    if (devParams.UDBColumnsInChop != 0 && devParams.UDBRowsInChop != 0) {
                        pft.NoTimingInfoAvailable(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName);
                    }
                    res = CyErr.Ok;
                }
            }
            // Runs after the timing parameters are set, so MakeChip can read RouteParam and
            // RouteRcParam.
            m_arch.Top = MakeChip();
            var customSjArchTest = m_db.Options.GetCustomArgValue(CyP3FitOptions.FT_SJR);
            // The test runs only when the custom value is exactly "disabledswitchtest".
            if (customSjArchTest == "disabledswitchtest") {
                DisabledSwitchTest();
            }
            // A null filename builds the architecture only in memory, and Ok is returned.
            if (filename != null) {
                res = m_arch.Generate(filename);
            }
            return res;
        }

        /// <summary>
        /// Writes the placement constraints through a new CyPkSjPcf, using a fresh file cache.
        /// </summary>
        public CyErr GeneratePcf(string filename, bool requireLocation) {
            var pcf = new CyPkSjPcf(m_db, false);
            return pcf.GeneratePcf(filename, new CyStaFileCache());
        }

        /// <summary>
        /// Every enum value gets a zero delay, so a lookup of any parameter key finds an entry.
        /// </summary>
        private void InitializeEmptyTimingParams() {
            m_routeRcParam = new Dictionary<CyPkRouteRCParam, CyStaDelay>();

            foreach (CyPkRouteRCParam tdParam in System.Enum.GetValues(typeof(CyPkRouteRCParam))) {
                m_routeRcParam.Add(tdParam, new CyStaDelay(0));
            }

            m_routeParam = new Dictionary<CyPkRouteParam, CyStaDelay>();

            foreach (CyPkRouteParam tdParam in System.Enum.GetValues(typeof(CyPkRouteParam))) {
                m_routeParam.Add(tdParam, new CyStaDelay(0));
            }
        }
    }
}
