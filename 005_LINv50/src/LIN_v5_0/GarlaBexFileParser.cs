using System;
using System.Collections.Generic;
using System.IO;

namespace LIN_v5_0
{
    #region LIN FILE PARSER
    /// <summary>
    /// This class provides the ability to parse the source LDF or NCF file and
    /// return additional information about the file or result code. 
    /// This file can be used by extension code generating libraries or any other project.
    /// To create new instance of GarlaBexFileParser class use GarlaBexFileParser constructor.
    /// </summary>
    public class GarlaBexFileParser
    {
        /// <summary>
        /// Holds the file type set through SetImportType and read back through GetImportType;
        /// CheckSyntaxAndParse takes its own type argument and does not read this field.
        /// </summary>
        private GarlaBexFileType _LINFileType;

        /// <summary>
        /// Set the file Type of the Import function(LDF or NCF).
        /// </summary>
        public GarlaBexFileType SetImportType
        {
            set { _LINFileType = value; }
        }

        /// <summary>
        /// Get The file Type of the Import function(LDF or NCF).
        /// </summary>
        public GarlaBexFileType GetImportType
        {
            get { return _LINFileType; }
        }

        /// <summary>
        /// Checks the content of the input file syntax and hard dependency. Returns a list of errors.
        /// </summary>
        /// <param name="srcFile">
        /// [WHERE TYPE IS NCF]Full path to node capability file. This file is a input source to parse.
        /// [WHERE TYPE IS LDF]Full path to lan description file. This file is a input source to parse.
        /// </param>
        /// <param name="fileType">LIN File type(LDF or NCF).</param>
        /// <param name="NCFLDFObject">Return a ncf or ldf object parsed by the impl instance.</param>
        /// <returns>
        /// Returns a list the errors that occur in the iteration for parse. List type GarlaBexFileError.
        /// If the file parse has errors(sintax or dependency), the list contains the information. 
        /// </returns>
        public List<GarlaBexFileError> CheckSyntaxAndParse(string srcFile, GarlaBexFileType fileType,ref object NCFLDFObject)
        {
            List<GarlaBexFileError> listOfErrors = new List<GarlaBexFileError>();

            // Any value other than NCF, including an unset default, is parsed as an LDF.
            if (fileType == GarlaBexFileType.NCF)
            {
                CyNcfInfo NCF = new CyNcfInfo();
                CyNCFPresenter ncfPresenter = new CyNCFPresenter();

                // ImportFromNCFfile replaces listOfErrors through its out parameter, so the list
                // created above is discarded before anything is added to it.
                ncfPresenter.ImportFromNCFfile(srcFile, out NCF, out listOfErrors);
                // The consistency check runs only when the grammar reported no errors, because a
                // file with syntax errors can leave the model partly filled.
                if (listOfErrors.Count == 0)
                {
                    listOfErrors.AddRange(CyLDFNCFChecker.CheckNCFSyntax(NCF));
                }
                    
                // The parsed model is handed back only when the caller passes a non-null
                // placeholder; passing null means the caller wants the error list alone.
                if(NCFLDFObject != null)
                    NCFLDFObject = NCF;
            }
            else
            {
                CyLdfLANInfo LDF = new CyLdfLANInfo();
                CyLDFPresenter ldfPresenter = new CyLDFPresenter();

                // ImportFromLDFfile also replaces listOfErrors through its out parameter.
                ldfPresenter.ImportFromLDFfile(srcFile, out LDF, out listOfErrors);
                if (listOfErrors.Count == 0)
                {
                    listOfErrors.AddRange(CyLDFNCFChecker.CheckLDFSyntax(LDF));
                }
                    
                if(NCFLDFObject != null)
                    NCFLDFObject = LDF;
            }

            return listOfErrors;
        }

        /// <summary>
        /// Convert a CyNcfInfo object to its NCF file representation.
        /// </summary>
        /// <param name="root">NCF object.</param>
        /// <returns>Returns a string with the NCF file content.</returns>
        public static string ConvertNCFInfoToString(CyNcfInfo root)
        {
            CyNCFPresenter ncfPresenter = new CyNCFPresenter();
           // Writes only the first node of the model; see ExportInNCFFile for the exact layout.
           return ncfPresenter.ExportInNCFFile(root);
        }
    }
    #endregion
}
