/*
 * Imports an NCF or LDF file through the matching presenter, then runs CyLDFNCFChecker's checks
 * and returns one combined error list. The checks run only when the import reported no errors, and
 * the parsed object is returned through the ref parameter only if the caller passes a non-null
 * placeholder.
 */
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base.Ifx;
using NorleNo.Extensions.Common;

namespace LIN_v1_30
{
    public class GarlaBexFileParser
    {
        #region Properties

        private GarlaBexFileType _LINFileType;
        /// <summary>
        /// Write-only and read-only halves of one stored type; CheckSyntaxAndParse takes its type
        /// as a parameter and does not read them.
        /// </summary>
        public GarlaBexFileType SetImportType
        {
            set { _LINFileType = value; }
        }

        public GarlaBexFileType GetImportType
        {
            get { return _LINFileType; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Check syntax of the import file and return list of errors.
        /// </summary>
        /// <param name="srcFile">Path to the import file.</param>
        /// <param name="fileType">Specifies import file type (NCF, LDF).</param>
        /// <param name="NCFLDFObject">Object in which parsed information will be stored.</param>
        public List<GarlaBexFileError> CheckSyntaxAndParse(string srcFile, GarlaBexFileType fileType, ref object NCFLDFObject)
        {
            List<GarlaBexFileError> result = new List<GarlaBexFileError>();

            // Any type other than NCF is handled as LDF.
            if (fileType == GarlaBexFileType.NCF)
            {
                CyNcfInfo ncfInfo = new CyNcfInfo();

                CyNCFPresenter ncfParser = new CyNCFPresenter();
                // The out parameters replace both the placeholder info and the empty result list
                // created above.
                ncfParser.ImportFromNCFfile(srcFile, out ncfInfo, out result);

                if(result.Count == 0)
                {
                    result.AddRange(CyLDFNCFChecker.CheckNCFSyntax(ncfInfo));
                }

                // Passing null means the caller wants only the errors; any non-null value is
                // replaced by the parsed object.
                if(NCFLDFObject!=null)
                {
                    NCFLDFObject = ncfInfo;
                }

            } else
            {
                CyLdfLANInfo ldfInfo = new CyLdfLANInfo();

                CyLDFPresenter ldfParser = new CyLDFPresenter();
                ldfParser.ImportFromLDFfile(srcFile, out ldfInfo, out result);

                if(result.Count == 0)
                {
                    result.AddRange(CyLDFNCFChecker.CheckLDFSyntax(ldfInfo));
                }

                if (NCFLDFObject != null)
                {
                    NCFLDFObject = ldfInfo;
                }
            }

            return result;
        }

        #endregion

        public static string ConvertNCFInfoToString(CyNcfNodeInfo ncfNodeInfo)
        {
            CyNCFPresenter ncfParser = new CyNCFPresenter();

            return ncfParser.ExportInNCFFile(ncfNodeInfo);
        }

    }
}
