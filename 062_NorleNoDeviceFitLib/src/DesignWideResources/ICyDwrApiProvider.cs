// Written from its callers (part 033: the FM code generator and the MFT model): a design-wide resource model
// that adds to the generated code. Only the members the callers use.
using System.Collections.Generic;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    public interface ICyDwrApiProvider
    {
        /// <summary>Adds the defines that enable the model's peripheral drivers in the driver library's user file.</summary>
        void EnableDefinesInPdlUserFile(HashSet<string> defines);
    }
}
