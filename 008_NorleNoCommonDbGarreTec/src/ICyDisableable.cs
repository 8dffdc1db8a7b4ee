namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Enable and disable act on a given schematic; merge info is read from a schematic and applied
    /// from a string.
    /// </summary>
    public interface ICyDisableable
    {
        void EnableOnSheet( CySchematic schematic );

        CyMergeInfo GetMergeInfo( CySchematic schematic );

        /// <param name="s"> validation assumed by the caller </param>
        void ApplyMergeInfo( string s );

        void DisableOnSheet( CySchematic schematic );

        /// <summary>
        /// Stacking order, settable so a disabled item can be restored to its place.
        /// </summary>
        int Zorder { get; set; }

    }
}
