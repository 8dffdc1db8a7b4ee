// Written from its callers (absent from the first commit): what a fitter hands back to the build for each file it
// generated (its build type, the folder it is shown under, and whether it stays out of the project's header), and
// the generated files that stand in for library files.
using System.Collections.Generic;

namespace NorleNo.Common.ProjMgmt.Model
{
    public class CyBuildItem
    {
        public CyBuildItem(CyBuildType buildType, string folder, bool excludeFromProjectHeader)
        {
            BuildType = buildType;
            Folder = folder;
            ExcludeFromProjectHeader = excludeFromProjectHeader;
        }

        public CyBuildType BuildType { get; private set; }

        /// <summary>The folder of the project's generated files it is shown under (empty: the top).</summary>
        public string Folder { get; private set; }

        public bool ExcludeFromProjectHeader { get; private set; }
    }

    public partial class CyBuildType
    {
        public static readonly CyBuildType SOURCE_C = new CyBuildType(".c");
        public static readonly CyBuildType HEADER = new CyBuildType(".h");
    }

    /// <summary>Generated files by the path of the library file each stands in for.</summary>
    public class CyReferencePathDict : Dictionary<string, string>
    {
    }
}
