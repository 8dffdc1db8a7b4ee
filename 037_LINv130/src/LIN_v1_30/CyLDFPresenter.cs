/*
 * Builds a CyLdfLANInfo and a list of GarlaBexFileError from fileSrc by handing it to a new
 * CyLDFFileParser on each call.
 */
using System.Collections.Generic;

namespace LIN_v1_30
{
    public class CyLDFPresenter
    {
        public void ImportFromLDFfile(string fileSrc, out CyLdfLANInfo lanInfo, out List<GarlaBexFileError> errorsList)
        {
            var parser = new CyLDFFileParser();
            parser.ParseLDFFile(fileSrc, out lanInfo, out errorsList);
        }
    }
}
