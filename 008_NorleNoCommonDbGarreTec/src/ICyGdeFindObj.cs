/*
 * Searchable object: returns its text strings, optionally including hidden text, and builds a list
 * of CyDocLoc for a CySsModel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    [CyTypeMapper]
    [Guid("452ECCF5-863F-474a-8281-A5EA2A1FCAF7")]
    public interface ICyGdeFindObj
    {
        IEnumerable<string> GetSearchableText(bool includeHiddenText);
        IList<CyDocLoc> CreateDocLocs(CySsModel model);
    }
}
