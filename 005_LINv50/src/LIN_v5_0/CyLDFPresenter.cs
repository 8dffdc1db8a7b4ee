using System.Collections.Generic;

namespace LIN_v5_0
{
    /// <summary>
    /// Thin entry point that hands LDF text to CyLDFFileParser.
    /// </summary>
    public class CyLDFPresenter
    {
        /// <summary>
        /// Parse a LDF file in a CyLdfLANInfo object.
        /// </summary>
        /// <param name="fileSrc">LDF file full path.</param>
        /// <param name="lanInfo">Return the CyLdfLANInfo object with the LDF file parsed.</param>
        /// <param name="errorsList">Return the errors list that contains sintax or dependency errors if exists.</param>
        public void ImportFromLDFfile(string fileSrc, out CyLdfLANInfo lanInfo, out List<GarlaBexFileError> errorsList)
        {
            CyLDFFileParser ldfFileParser = new CyLDFFileParser();

            // The string is passed straight to ANTLRStringStream, so it is parsed as file content,
            // not opened as a path.
            ldfFileParser.ParseLDFFile(fileSrc, out lanInfo, out errorsList);
        }
    }

}
