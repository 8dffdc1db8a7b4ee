/*
 * Takes no arguments and returns a sequence of CyDocLoc.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public interface IGarreTecEepromQuery
    {
        IEnumerable<CyDocLoc> CreateDocLoc();
    }
}
