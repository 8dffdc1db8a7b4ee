namespace LIN_v5_0
{
    /// <summary>
    /// This class object contains the following information on an error during 
    /// validation of an LDF or NCF file:
    ///   - The error message
    ///   - The line number where the error was located
    ///   - The character position within the line where the error location is
    /// </summary>
    public struct GarlaBexFileError
    {
        /// <summary>
        /// The m_line number.
        /// </summary>
        public int m_lineNumber;
        /// <summary>
        /// The character position in line.
        /// </summary>
        public int m_charPositionInLine;
        /// <summary>
        /// The m_message.
        /// </summary>
        public string m_message;
    }
}
