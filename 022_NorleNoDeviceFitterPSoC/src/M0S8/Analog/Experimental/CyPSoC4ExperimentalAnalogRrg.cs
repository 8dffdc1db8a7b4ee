/*
 * Picks the analog routing graph for the experimental PSoC 4 fitter: if a custom fit option names
 * a graph, the file formed from that name is loaded; otherwise the inherited loader runs.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Analog;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog.Experimental
{
    class CyPSoC4ExperimentalAnalogRrg : CyM0S8AnalogRrg
    {
        public CyPSoC4ExperimentalAnalogRrg(CyPSoC4ExperimentalAnalogMgr mgr) : base(mgr) { }

        protected override CyRsltOrErr<CyAnalogGraph>
            LoadAnalogGraph(CyPkAnalogMgr mgr)
        {
            // The option comes from the stored manager, not the mgr argument; null means the
            // argument was not given.
            string exp = m_mgr.Options.GetCustomArgValue(CyP3FitOptions.DS_PSOC4);

            // Go through default method if not a pre-made graph.
            if (exp == null)
            {
                return base.LoadAnalogGraph(mgr);
            }

            // Give back a PSoC4 graph.
            return CyPkAnalogRrg.LoadAnalogGraph(exp + "_rrg.garberia",
                mgr);
        }
    }
}
