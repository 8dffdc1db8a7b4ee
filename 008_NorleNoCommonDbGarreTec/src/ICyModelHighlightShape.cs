/*
 * Single settable HasHighlight flag for a shape.
 */
namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyModelHighlightShape
    {
        bool HasHighlight { get; set; }
    }
}
