// Written from its caller (CyPkFFbHod.GenerateForArch): the fitter's fixed rules for the design rule
// checks, one shared instance.
using System.Collections.Generic;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    internal sealed class CyStaticUtilityDrc
    {
        public static readonly CyStaticUtilityDrc Instance = new CyStaticUtilityDrc();

        private CyStaticUtilityDrc()
        {
            // The router's architecture builds these blocks without a component definition of their
            // own type: clocks are made by the clock block (their definition is the clock cell's), and
            // a PICU stands as the logical port cell.
            DrcPrepRouteExcludedFfbTypes = new HashSet<CyPkFFBLocation.FFBType>
            {
                CyPkFFBLocation.FFBType.Clock,
                CyPkFFBLocation.FFBType.PICU,
            };
        }

        /// <summary>The fixed-function block types that the preparation for routing leaves without a component definition.</summary>
        public ICollection<CyPkFFBLocation.FFBType> DrcPrepRouteExcludedFfbTypes { get; }
    }
}
