/*
 * Read-only catalog header data: a visibility flag, a visibility expression, display hierarchies
 * and a summary.
 */
namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyCompCatalogHeader
    {
        bool IsVisible { get; }
        string CatalogVisibilityExpression { get; }
        string DisplayHierarchies { get; }
        string Summary { get;  }
    }
}
