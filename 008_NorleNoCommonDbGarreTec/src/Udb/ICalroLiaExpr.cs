using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This is a single expression (possibly a sequence of
    // strings separated by white space)
    public interface ICalroLiaExpr
    {
        /// <summary>
        /// The whole text, which may hold several space-separated parts.
        /// </summary>
        string Expression { get; }
        /// <summary>
        /// Gives error-list locations for this expression.
        /// </summary>
        IEnumerable<CyDocLoc> CreateDocLocs();
    }
}
