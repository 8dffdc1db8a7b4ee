namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Specifies from which action the item will be pasted.
    /// </summary>
    public enum CyPasteType
    {
        /// <summary>
        /// Item pasted from Paste operation
        /// </summary>
        Paste = 0,
        /// <summary>
        /// Item pasted from Drop operation
        /// </summary>
        Drop,
        /// <summary>
        /// Item pasted from a Cut
        /// </summary>
        PasteCut
    }
}
