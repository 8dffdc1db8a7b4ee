/*
 * Holds one file error's message and its position in the text.
 */
using cydsextensions;

namespace LIN_v1_30
{
    public struct GarlaBexFileError
    {
        public int      m_lineNumber;
        public int      m_charPositionInLine;
        public string   m_message;
    };

}
