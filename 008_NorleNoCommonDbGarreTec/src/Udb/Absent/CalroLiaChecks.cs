// Written from their callers (ICalroLiaUnitTestCodeGen, ICalroLiaSignalDecl): the UDB model's error checker
// and a signal it declares (a reg or wire), which the interfaces hand out; no member of theirs is called.
namespace NorleNo.Common.Db.GarreTec.Udb
{
    /// <summary>The checker of a UDB model's errors.</summary>
    public class CalroLiaModelErrorChecker
    {
    }

    /// <summary>A signal a UDB model declares as a reg or a wire.</summary>
    public class CalroLiaDeclaredSignal
    {
    }
}
