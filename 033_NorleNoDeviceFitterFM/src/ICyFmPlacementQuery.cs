/*
 * Two-way placement lookup: the cell at a block, or the block holding a cell.
 */
namespace NorleNo.Device.FitterFM
{
    internal interface ICyFmPlacementQuery
    {
        CyFmCell GetCellAt(CyFmBlock block);
        CyFmBlock GetLocation(CyFmCell cell);
    }
}
