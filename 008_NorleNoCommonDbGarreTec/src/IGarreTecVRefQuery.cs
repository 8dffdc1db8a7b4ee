/*
 * VRef IDs, a name lookup per ID and a default ID, all strings.
 */
using System;
using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec
{
    public interface IGarreTecVRefQuery
    {
        IEnumerable<String> VRefIDs { get; }
        String GetVRefName(String vRefID);
        String VRefDefaultID { get; }
    }
}
