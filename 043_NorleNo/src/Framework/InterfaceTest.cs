/*
 * Declares an interface whose implementers expose a read-only class name string.
 */
namespace NorleNo.Framework
{
    public interface ITest
    {
        string ClassName
        { get; }
    }
}
