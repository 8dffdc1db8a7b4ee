/*
 * Holds initial-value expressions, as strings, for registers A0, A1, D0 and D1, plus PushComplete.
 */
namespace NorleNo.Common.Db.GarreTec.Udb
{
    public interface ICalroLiaDpRegisters
    {
        string A0InitValueExpr { get; set; }
        string A1InitValueExpr { get; set; }
        string D0InitValueExpr { get; set; }
        string D1InitValueExpr { get; set; }

        void PushComplete();
    }
}
