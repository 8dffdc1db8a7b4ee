/*
 * Argument-free method giving a sequence of CyDocLoc.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public interface IGarreTecInterruptQuery
    {
        IEnumerable<CyDocLoc> CreateDocLoc();
    }
}
