/*
 * Interface whose Edit takes a CyAnnotation and returns a string.
 */
namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyAnnotationEditor
    {
        string Edit(CyAnnotation ann);
    }
}
