namespace NorleNo.Common.Db.GarreTec
{
    public enum CyRubberBandingOffOn
    {
        Off,
        On
    }
}
