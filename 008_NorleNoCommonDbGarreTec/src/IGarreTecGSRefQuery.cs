/*
 * GS references keyed by string ID: valid IDs for a given CyInst, name, abbreviation and
 * description per ID, and a default ID.
 */
using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec
{
    public interface IGarreTecGSRefQuery
    {
        IEnumerable<string> ValidGSRefIDs(CyInst inst);

        string GetGSRefName(string gsRefID);

        string GetGSRefAbbr(string gsRefID);

        string GetGSRefDescription(string gsRefID);

        string GSRefDefaultID { get; }
    }
}
