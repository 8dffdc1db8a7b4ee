/*
 * Stores and loads a table of usage counts, keyed by string with uint values, in the RESOURCE_INFO
 * section of a fit file by passing it to the generic section writer and reader inherited from
 * CyFitFile.
 */
using System.Diagnostics.CodeAnalysis;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.Models;

#region Code
namespace NorleNo.Device.FitterFM
{
    internal sealed class CyFmFitFile : CyFitFile
    {
        internal const string FIT_FILE_SECTION_RESOURCES = "RESOURCE_INFO";

        /// <summary>
        /// The constructor is private, so the type is only used through its static members.
        /// </summary>
        private CyFmFitFile()
        {
            
        }

        public static CyErr WriteResourceUsage(string filePath, CyDictionary<string, uint> resources)
        {
            return WriteToFitFile(filePath, FIT_FILE_SECTION_RESOURCES, resources);
        }

        public static CyRsltOrErr<CyDictionary<string, uint>> ReadResourceUsage(string filePath)
        {
            return ReadFromFitFile<CyDictionary<string, uint>>(filePath, FIT_FILE_SECTION_RESOURCES);
        }
    }
}
#endregion
