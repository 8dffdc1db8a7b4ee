namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This should be implemented by the same objects that implement
    // IPropertyDataSource
    public interface ICyPropertyToolTipSource : ICyPropertyDataSource
    {
        // This allows the object to adapt the tooltip based on the
        // value returned by the data source.
        string GetToolTipForProperty();
    }
}
