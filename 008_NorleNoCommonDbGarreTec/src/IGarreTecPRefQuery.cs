/*
 * References as (int, string) tuples; GetTapPoints takes a reference's int and returns tuples of
 * the same form.
 */
using System;
using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec
{
    public interface IGarreTecPRefQuery
    {
        IEnumerable<Tuple<int, string>> GetReferences();
        IEnumerable<Tuple<int, string>> GetTapPoints(int reference);
    }
}
