/*
 * Interface that yields a sequence of CyInst values from a top CySchematic.
 */
using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyBGElabInstGenerator
    {
        IEnumerable<CyInst> GenerateInsts(CySchematic topSchematic);
    }
}
