/*
 * Callback type that receives an error message together with its location value.
 */
namespace NorleNo.Common.Db.GarreTec.Udb
{
    public delegate void PrintErrorDelegate(location loc, string msg);
}
