// Written from its callers (part 033: the FM code generator and the MFT model; 062's API generator writes the files): a design-wide resource model
// that adds to the generated code. Only the members the callers use.
using System;
using System.Collections.Generic;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    public interface ICyDwrApiProvider
    {
        /// <summary>Adds the defines that enable the model's peripheral drivers in the driver library's user file.</summary>
        void EnableDefinesInPdlUserFile(HashSet<string> defines);

        /// <summary>The files the model adds to the generated code: each its build type, its name and its text.</summary>
        IEnumerable<Tuple<CyBuildType, string, string>> GetFileInfo();
    }
}
