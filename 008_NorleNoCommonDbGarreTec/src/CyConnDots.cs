namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Implicit values run from NONE as 0 to PT2PT as 4; the order matters to anything stored or
    /// compared by number.
    /// </summary>
    internal enum CyConnDots
    {   //  On DOTz, indicates connected termination
        // while both DOT1 and DOT2 connected, displays a bus marker
        NONE,
        DOT1,
        DOT2,
        DOT3,
        PT2PT,       // only on one point, and then only if tapped no other connection
    }
}
