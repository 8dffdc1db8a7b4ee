/*
 * Event handler delegate type that takes a CySheet and returns nothing.
 */
namespace NorleNo.Common.Db.GarreTec
{
    public delegate void CySheetEventHandler(CySheet sheet);
}
