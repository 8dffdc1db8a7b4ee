using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    public interface ICalroLiaCount7
    {
        // We hide instname's setter since it has more complicated
        // rules.
        GarreTecName InstName { get; }
        /// <summary>
        /// Setting goes through a method because naming has extra rules beyond a plain store.
        /// </summary>
        void SetInstName(string name);

        // Exprs
        string ResetExpression { get; set; }
        string EnableExpression { get; set; }
        string LoadExpression { get; set; }
        string PeriodValueExpr { get; set; }

        // Terminal alias; we hide its setter since it has more complicated
        // rules.
        GarreTecName TcAlias { get; }
        /// <summary>
        /// Same reason as SetInstName; the alias names a terminal and must stay unique.
        /// </summary>
        void SetTcAlias(string tcAlias);

        /// <summary>
        /// Called after a batch of edits so they are applied together.
        /// </summary>
        void PushComplete();
    }
}
