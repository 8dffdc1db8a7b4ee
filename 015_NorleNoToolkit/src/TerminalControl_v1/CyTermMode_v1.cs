/*
 * Declares a three-member enum whose values follow declaration order, starting at zero.
 */
namespace NorleNo.Toolkit.TerminalControl_v1
{
    #region Enums
    public enum CyTermMode_v1
    {
        /// <summary>
        /// Being zero, this is the value of any unassigned field of this enum.
        /// </summary>
        Schematic,
        Internal,
        Unused,
    }
    #endregion Enums
}
