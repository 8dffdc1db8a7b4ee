/*
 * Concrete manager for the experimental variant: it fixes CTB_PREFIX to "CTB" and HasPASS to true,
 * and supplies factories for the routing graph, router, placer and code generator. The router
 * factory casts m_graph to the experimental graph, so it relies on that graph having come from
 * CreateRrg.
 */
using System.IO;

using NorleNo.Common.Db.DeviceDb.Arch;

using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.M0S8.Analog;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog.Experimental
{
    class CyPSoC4ExperimentalAnalogMgr : CyM0S8AnalogMgr
    {
        internal CyPSoC4ExperimentalAnalogMgr(CyPkDesignMapped mapped, TextWriter rptOutput, CyOptions options)
            : base(mapped, rptOutput, options) { }

        protected override CyPkAnalogRrg CreateRrg()
        {
            return new CyPSoC4ExperimentalAnalogRrg(this);
        }

        internal override string CTB_PREFIX
        {
            get { return "CTB"; }
        }

        internal override bool HasPASS
        {
            get { return true; }
        }
        protected override CyPkAnalogRouter CreateRouter()
        {
            return new CyPSoC4ExperimentalAnalogRouter(this, (CyPSoC4ExperimentalAnalogRrg)m_graph, m_placer);
        }

        protected override CyPkAnalogPlacer CreatePlacer()
        {
            return new CyM0S8AnalogPlacer(this);
        }

        protected override CyPkCodeGen CreateCodeGenerator()
        {
            // A verbose level of 4 or more sets the code generator's boolean flag.
            return new CyM0S8AnalogCodeGen(this, Options.VerboseLevel >= 4);
        }
    }
}
