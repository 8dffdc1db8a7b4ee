/*
 * Item that builds a CyDocLoc and exposes a GuidPath string.
 */
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public interface ICySchematicItem
    {
        CyDocLoc CreateDocLoc();
        string GuidPath { get; }
    }
}
