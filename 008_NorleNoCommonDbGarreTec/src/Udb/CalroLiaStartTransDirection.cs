namespace NorleNo.Common.Db.GarreTec.Udb
{
    // Direction from which to start a search for a nearby transition
    public enum CalroLiaStartTransDirection
    {
        /// <summary>
        /// Side from which the nearby-transition search starts.
        /// </summary>
        North,
        South,
        East,
        West
    }
}
