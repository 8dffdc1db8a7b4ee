/*
 * Single method returning a sequence of CyDocLoc, with no arguments.
 */
using NorleNo.Common.Base;
using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec
{
    public interface IGarreTecDmaQuery
    {
        IEnumerable<CyDocLoc> CreateDocLoc();
    }
}
