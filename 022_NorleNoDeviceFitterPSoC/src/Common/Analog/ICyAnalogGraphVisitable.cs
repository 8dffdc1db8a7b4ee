/*
 * An analog graph element accepts a visitor through one Visit method.
 */
namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    interface ICyAnalogGraphVisitable
    {
        void Visit(ICyAnalogGraphVisitor visitor);
    }
}
