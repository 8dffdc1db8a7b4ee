/*
 * Defines the placement rule contract and a base class whose CanPlaceAt runs the checks that apply
 * to every block type, leaving IsBlockTypePlaceable to subclasses. The checks run in a fixed
 * order, and the first one that fails is returned as the error.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterFM
{
    internal abstract class CyFmPlacementRulesBase : ICyFmPlacementRules
    {
        public abstract bool IsBlockTypePlaceable(CyFmCell cell);

        public virtual CyErr CanPlaceAt(CyFmCell cell, CyFmBlock block, ICyFmPlacementQuery placement)
        {
            if (!block.IsEnabled)
            {
                return new CyErr(cyfitter_fm.CyFmPlacer_LocationNotAvailable, cell.Name, block.Location);
            }
            if (cell.BlockType != block.BlockType)
            {
                return new CyErr(cyfitter_fm.CyFmPlacer_LocationTypeMismatch, cell, block.Location);
            }
            // A cell that already sits at this same block passes, so a finished placement can be
            // rechecked cell by cell. Only a different existing location is rejected.
            CyFmBlock currentLocation = placement.GetLocation(cell);
            if (currentLocation != null && !currentLocation.Location.Equals(block.Location))
            {
                return new CyErr(cyfitter_fm.CyFmPlacer_CellAlreadyPlaced, cell.Name, block.Location, currentLocation.Location);
            }
            CyFmCell cellAtLocation = placement.GetCellAt(block);
            if (cellAtLocation != null && cellAtLocation != cell)
            {
                return new CyErr(cyfitter_fm.CyFmPlacer_LocationAlreadyUsed, cell.Name, block.Location, cellAtLocation.Name);
            }
            return CyErr.Ok;
        }
    }

    internal interface ICyFmPlacementRules
    {
        bool IsBlockTypePlaceable(CyFmCell cell);
        CyErr CanPlaceAt(CyFmCell cell, CyFmBlock block, ICyFmPlacementQuery placement);
    }
}
