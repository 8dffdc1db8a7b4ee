namespace LIN_v1_30
{
    /// <summary>
    /// Class that contains signals name and offset.
    /// </summary>
    public class CyLDFSignalNameOffset
    {
        /// <summary>
        /// Offset
        /// </summary>
        public int Offset;

        /// <summary>
        /// Name
        /// </summary>
        public string Name = string.Empty;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="offset"></param>
        public CyLDFSignalNameOffset(string name, int offset)
        {
            // Pairs a signal name with its offset inside a frame; the name is kept as given, even
            // if null.
            Name = name;
            Offset = offset;
        }
    }
}
