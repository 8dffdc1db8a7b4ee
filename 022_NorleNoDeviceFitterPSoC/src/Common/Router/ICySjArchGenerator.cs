// Written from its callers (absent from the first commit): what a chip's routing-architecture generator
// gives the router (CySjRouter) and the fitter.
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.Common.Router
{
    internal interface ICySjArchGenerator
    {
        /// <summary>Builds the architecture; writes it to the file when one is named.</summary>
        CyErr Generate(string filename);

        /// <summary>Writes the placement constraints of the placed design.</summary>
        CyErr GeneratePcf(string filename, bool requireLocation = false);

        /// <summary>The switches the router must not use, by name.</summary>
        IDictionary<string, int> GetExcludedSwitches(CyStaDesign design);

        /// <summary>The routing data that takes the router's results.</summary>
        ICySjRouterDb CreateRouterDb(bool wasSuccessful);
    }
}
