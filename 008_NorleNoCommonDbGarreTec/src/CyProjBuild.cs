/*
 * Internal parameterless delegate returning a pair of sequences of the two shown project model
 * types.
 */
using System;
using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec
{
    internal delegate Tuple<IEnumerable<NorleNo.Common.ProjMgmt.Model.LanlaToProjectPSoCExe>, IEnumerable<NorleNo.Common.ProjMgmt.Model.LanlaToProject>> BrileVikProvider();
}
