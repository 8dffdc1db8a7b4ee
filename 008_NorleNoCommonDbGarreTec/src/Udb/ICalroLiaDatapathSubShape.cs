namespace NorleNo.Common.Db.GarreTec.Udb
{
    public interface ICalroLiaDatapathSubShape
    {
        // This is used by the code generator in order to
        // determine the appropriate ALU code to generate
        string GetConfigureCommandText(int row);
    }
}
