/*
 * Builds GarlaBexFileError values for parse errors, with a line and character position or with
 * both set to -1 when no position is known.
 */
namespace LIN_v1_30
{
    public static class CyCreateLINFileError
    { 
        public static GarlaBexFileError WithOutLinePosition(string message)
        {
            // A field can be assigned on this local before it has a value, so GarlaBexFileError is
            // a value type.
            GarlaBexFileError ret;
            ret.m_charPositionInLine = -1;
            ret.m_lineNumber = -1;
            ret.m_message = message;
            return ret;
        }
        public static GarlaBexFileError WithLinePosition(int line,int charPosition, string message)
        {
            GarlaBexFileError ret;
            ret.m_charPositionInLine = charPosition;
            ret.m_lineNumber = line;
            ret.m_message = message;

            return ret;
        }
    }
}
