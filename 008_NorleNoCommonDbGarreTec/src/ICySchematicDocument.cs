/*
 * Exposes the CySchematic behind a document as a read-only property.
 */
namespace NorleNo.Common.Db.GarreTec
{
    public interface ICySchematicDocument
    {
        CySchematic Schematic { get; }
    }
}
