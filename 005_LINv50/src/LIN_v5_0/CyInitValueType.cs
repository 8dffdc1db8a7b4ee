namespace LIN_v5_0
{
    /// <summary>
    /// Defines the kind of a signal's initial value.
    /// </summary>
    public enum CyInitValueType
    {
        /// <summary>
        /// Tells whether a signal's initial value is one number or a list of bytes.
        /// </summary>
        SCALAR,
        ARRAY
    }
}
