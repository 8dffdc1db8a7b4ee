#define CODE_ANALYSIS

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;

namespace NorleNo.PSoC.Debugger
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal class resource
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal resource()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("NorleNo.PSoC.Debugger.resource", typeof(resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string BackendUnableToRunCommand
        {
            get { return ResourceManager.GetString("BackendUnableToRunCommand", resourceCulture); }
        }

        internal static string BitMemoryTag
        {
            get { return ResourceManager.GetString("BitMemoryTag", resourceCulture); }
        }

        internal static string FmPluginDesc
        {
            get { return ResourceManager.GetString("FmPluginDesc", resourceCulture); }
        }

        internal static string FmPluginName
        {
            get { return ResourceManager.GetString("FmPluginName", resourceCulture); }
        }

        internal static string FrontendPreferenceConsole
        {
            get { return ResourceManager.GetString("FrontendPreferenceConsole", resourceCulture); }
        }

        internal static string FrontendPreferenceSwv
        {
            get { return ResourceManager.GetString("FrontendPreferenceSwv", resourceCulture); }
        }

        internal static string FrontendWindowConsole
        {
            get { return ResourceManager.GetString("FrontendWindowConsole", resourceCulture); }
        }

        internal static string FrontendWindowSwv
        {
            get { return ResourceManager.GetString("FrontendWindowSwv", resourceCulture); }
        }

        internal static string HardwareMemoryDesc
        {
            get { return ResourceManager.GetString("HardwareMemoryDesc", resourceCulture); }
        }

        internal static string HardwareMemoryTitle
        {
            get { return ResourceManager.GetString("HardwareMemoryTitle", resourceCulture); }
        }

        internal static string MemoryBdata
        {
            get { return ResourceManager.GetString("MemoryBdata", resourceCulture); }
        }

        internal static string MemoryBdataDesc
        {
            get { return ResourceManager.GetString("MemoryBdataDesc", resourceCulture); }
        }

        internal static string MemoryBit
        {
            get { return ResourceManager.GetString("MemoryBit", resourceCulture); }
        }

        internal static string MemoryBitDesc
        {
            get { return ResourceManager.GetString("MemoryBitDesc", resourceCulture); }
        }

        internal static string MemoryCode
        {
            get { return ResourceManager.GetString("MemoryCode", resourceCulture); }
        }

        internal static string MemoryCodeDesc
        {
            get { return ResourceManager.GetString("MemoryCodeDesc", resourceCulture); }
        }

        internal static string MemoryData
        {
            get { return ResourceManager.GetString("MemoryData", resourceCulture); }
        }

        internal static string MemoryDataDesc
        {
            get { return ResourceManager.GetString("MemoryDataDesc", resourceCulture); }
        }

        internal static string MemoryIdata
        {
            get { return ResourceManager.GetString("MemoryIdata", resourceCulture); }
        }

        internal static string MemoryIdataDesc
        {
            get { return ResourceManager.GetString("MemoryIdataDesc", resourceCulture); }
        }

        internal static string MemoryPdata
        {
            get { return ResourceManager.GetString("MemoryPdata", resourceCulture); }
        }

        internal static string MemoryPdataDesc
        {
            get { return ResourceManager.GetString("MemoryPdataDesc", resourceCulture); }
        }

        internal static string MemorySfr
        {
            get { return ResourceManager.GetString("MemorySfr", resourceCulture); }
        }

        internal static string MemorySfrDesc
        {
            get { return ResourceManager.GetString("MemorySfrDesc", resourceCulture); }
        }

        internal static string MemoryXdata
        {
            get { return ResourceManager.GetString("MemoryXdata", resourceCulture); }
        }

        internal static string MemoryXdataDesc
        {
            get { return ResourceManager.GetString("MemoryXdataDesc", resourceCulture); }
        }

        internal static string PluginCompany
        {
            get { return ResourceManager.GetString("PluginCompany", resourceCulture); }
        }

        internal static string PluginDesc
        {
            get { return ResourceManager.GetString("PluginDesc", resourceCulture); }
        }

        internal static string PluginName
        {
            get { return ResourceManager.GetString("PluginName", resourceCulture); }
        }

        internal static string SlmChannelModeJtag
        {
            get { return ResourceManager.GetString("SlmChannelModeJtag", resourceCulture); }
        }

        internal static string SlmChannelModeSwd
        {
            get { return ResourceManager.GetString("SlmChannelModeSwd", resourceCulture); }
        }

        internal static string SlmChannelName
        {
            get { return ResourceManager.GetString("SlmChannelName", resourceCulture); }
        }

        internal static string SlmChannelStatus
        {
            get { return ResourceManager.GetString("SlmChannelStatus", resourceCulture); }
        }

        internal static string SlmChannelTransport
        {
            get { return ResourceManager.GetString("SlmChannelTransport", resourceCulture); }
        }

        internal static string SlmProgrammerErrGenerate
        {
            get { return ResourceManager.GetString("SlmProgrammerErrGenerate", resourceCulture); }
        }

        internal static string SlmProgrammerErrMergeFlash
        {
            get { return ResourceManager.GetString("SlmProgrammerErrMergeFlash", resourceCulture); }
        }

        internal static string SlmProgrammerErrNoDestFile
        {
            get { return ResourceManager.GetString("SlmProgrammerErrNoDestFile", resourceCulture); }
        }

        internal static string TargetErrorAddress
        {
            get { return ResourceManager.GetString("TargetErrorAddress", resourceCulture); }
        }

        internal static string TargetErrorDebugEnable
        {
            get { return ResourceManager.GetString("TargetErrorDebugEnable", resourceCulture); }
        }

        internal static string TargetErrorHalt
        {
            get { return ResourceManager.GetString("TargetErrorHalt", resourceCulture); }
        }

        internal static string TargetErrorRev
        {
            get { return ResourceManager.GetString("TargetErrorRev", resourceCulture); }
        }

        internal static string TargetNotInCatalog
        {
            get { return ResourceManager.GetString("TargetNotInCatalog", resourceCulture); }
        }
    }
}
