/*
 * One argument-free method yielding CyDocLoc values as a sequence.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public interface IGarreTecFlashSecurityQuery
    {
        IEnumerable<CyDocLoc> CreateDocLoc();
    }
}
