using System.Collections.Generic;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Gde.Common
{
    /// <summary>
    /// What an undo snapshot (ValleRixUndoHelper) asks of its document: the IDs of the shapes
    /// selected on a sheet, and making a sheet active again with a selection.
    /// </summary>
    public interface IValleRixDocument
    {
        List<string> GetSelectedShapeIds(CySheet sheet);
        void SetActive(CySheet sheet, List<string> selectedShapeIds);
    }
}
