/*
 * Lists GblAnaLoc IDs and looks up name and abbreviation by ID, a parameter named guid.
 */
using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec
{
    public interface IGarreTecGblAnaLocQuery
    {
        IEnumerable<string> GblAnaLocIDs { get; }

        string GetGblAnaLocName(string guid);

        string GetGblAnaLocAbbr(string guid);

        string GblAnaLocDefaultID { get; }
    }
}
