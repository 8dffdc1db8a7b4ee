namespace LIN_v5_0
{
    /// <summary>
    /// Class utilitie for build a GarlaBexFileError structure.
    /// </summary>
    public static class CyCreateLINFileError
    {
        /// <summary>
        /// Initializes a new instance of the GarlaBexFileError structure.
        /// </summary>
        /// <param name="message">Message with additional information about the error.</param>
        /// <returns>Return the structure with the information.</returns>
        public static GarlaBexFileError WithOutLinePosition(string message)
        {
            // Every field is assigned before use, which C# requires for an unconstructed struct
            // local.
            GarlaBexFileError linError;
            // -1 in both position fields marks an error with no place in the file, such as a
            // consistency error.
            linError.m_charPositionInLine = -1;
            linError.m_lineNumber = -1;
            linError.m_message = message;

            return linError;
        }

        /// <summary>
        /// Initializes a new instance of the GarlaBexFileError structure.
        /// </summary>
        /// <param name="line">The line where the error occurs.</param>
        /// <param name="charPosition">The character position in a line where the error occurs.</param>
        /// <param name="message">Message with additional information about the error.</param>
        /// <returns>Return the structure with the information.</returns>
        public static GarlaBexFileError WithLinePosition(int line, int charPosition, string message)
        {
            GarlaBexFileError linError;
            // Stores the position exactly as given by the caller, with no range check.
            linError.m_charPositionInLine = charPosition;
            linError.m_lineNumber = line;
            linError.m_message = message;

            return linError;
        }
    }
}
