using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    public interface ICyDocLocCreator
    {
        // This allows NamedTreeItems to integrate with the Error Checker
        IEnumerable<CyDocLoc> CreateDocLocs();
    }
}
