using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This is a single transition consisting of a required
    // conditional transition and optional list of expressions
    public interface ICalroLiaTransition
    {
        /// <summary>
        /// The required condition; the expression list may be empty.
        /// </summary>
        CalroLiaExpr Transition { get; set; }

        int ExpressionCount { get; }
        IEnumerable<CalroLiaNamedExpr> Expressions { get; }
        /// <summary>
        /// Replaces the whole expression list at once.
        /// </summary>
        void SetExpressions(IEnumerable<CalroLiaNamedExpr> exprs);

        void PushComplete();
    }
}
