namespace LIN_v5_0
{
    /// <summary>
    /// Represent a LDF Signal with Name and Offset parameters.
    /// </summary>
    public class CyLDFSignalNameOffset
    {
        /// <summary>
        /// Name of the Signal
        /// </summary>
        public string Name = string.Empty;
        /// <summary>
        /// The offset of the signal.
        /// </summary>
        public int Offset = 0;

        /// <summary>
        /// Initializes a new instance of CyLDFSignalNameOffset class.
        /// </summary>
        /// <param name="name">The Signal Name.</param>
        /// <param name="offset">The Signal Offset.</param>
        public CyLDFSignalNameOffset(string name, int offset)
        { 
            // Stores the given name as is; a null argument replaces the empty-string default.
            Name = name;
            Offset = offset;
        }
    }
}
