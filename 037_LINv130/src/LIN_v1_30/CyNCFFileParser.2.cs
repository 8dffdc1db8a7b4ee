/*
 * Runs the ANTLR pipeline over an NCF file. ANTLRFileStream reads the file at the given path,
 * NCFGrammarLexer turns it into tokens, and NCFGrammarParser parses those tokens through its
 * script rule. The result is Success only when the parser's error list is empty.
 */
using System.Collections.Generic;

using Antlr.Runtime;

namespace LIN_v1_30
{
    /// <summary>
    /// This class parses ncf file
    /// </summary>
    public class CyNCFFileParser
    {
        /// <summary>
        /// Parses ncf file
        /// </summary>
        /// <param name="fileSource"></param>
        /// <returns></returns>
        public CyRetValues ParseNCFFile(string fileSource, out CyNcfInfo ncfInfo, out List<GarlaBexFileError> errorList)
        {
            CyRetValues retValue;
            ncfInfo = new CyNcfInfo();
            errorList = new List<GarlaBexFileError>();
         
                ICharStream input = new ANTLRFileStream(fileSource);

                NCFGrammarLexer lexer;

                lexer = new NCFGrammarLexer(input);

                ITokenStream tokenStream = new CommonTokenStream(lexer);
                NCFGrammarParser parser = new NCFGrammarParser(tokenStream);
                // The caller gets this same object back through ncfInfo. It is given to the parser
                // before script() runs.
                parser.Ncf = ncfInfo;
                NCFGrammarParser.script_return result = parser.script();
                // The parser's own list replaces the empty list created above.
                errorList = parser.ErrorList;

                if (errorList.Count > 0)
                {
                    retValue = CyRetValues.Fail;
                }
                else
                {
                    retValue = CyRetValues.Success;
                }
            
            
            return retValue;
        }


       

 
    }
}
