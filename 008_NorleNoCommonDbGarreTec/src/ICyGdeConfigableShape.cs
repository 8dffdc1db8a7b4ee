/*
 * Generic interface whose Configure takes an editor of type T and returns a CyErr.
 */
namespace NorleNo.Common.Db.GarreTec
{
    using NorleNo.Common.Base;
    using NorleNo.Common.GdeGfxlib;

    public interface ICyGdeConfigableShape<T>
    {
        CyErr Configure(T shapeEditor);
    }
}
