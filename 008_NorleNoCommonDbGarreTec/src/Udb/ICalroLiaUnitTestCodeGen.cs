/*
 * Internal interface that exposes a CalroLiaModelErrorChecker through one read-only property.
 */
namespace NorleNo.Common.Db.GarreTec.Udb
{
    internal interface ICalroLiaUnitTestCodeGen
    {
        CalroLiaModelErrorChecker ErrorChecker { get; }
    }
}
