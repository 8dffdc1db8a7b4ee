// Written from its implementer (022's analog device model): a model that names the places in its editor an
// instance's messages point at.
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    public interface ICyResourceDocLocGenerator
    {
        /// <summary>The editor's places of the instance (by its GUID path) in the schematic block.</summary>
        List<CyDocLoc> CreateDocLocs(string instGuid, string schematicBlockName);
    }
}
