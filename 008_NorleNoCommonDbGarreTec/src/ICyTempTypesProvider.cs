/*
 * Supplies a CyUndoVector of CySimpleEnumSet values through a single GetTempTypes call.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Base.Containers;

namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyTempTypesProvider
    {
        CyUndoVector<CySimpleEnumSet> GetTempTypes();
    }
}
