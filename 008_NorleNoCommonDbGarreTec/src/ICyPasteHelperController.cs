/*
 * Supplies a client rectangle and grid adjustment of a PointF location.
 */
using System.Drawing;
namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyPasteHelperController
    {
        Rectangle ClientRectangle { get; }

        PointF AdjustForGrid(PointF loc);
    }
}
