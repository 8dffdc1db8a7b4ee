/*
 * Has one Visit overload per analog graph element type, nine in all. C# picks the overload at
 * compile time from the argument's static type, not from its runtime type.
 */
namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    interface ICyAnalogGraphVisitor
    {
        void Visit(CyAnalogGraph analogGraph);
        void Visit(CyAnalogGraphSwitch sw);
        void Visit(CyAnalogGraphTerm term);
        void Visit(CyAnalogGraphSIORef term);
        void Visit(CyAnalogGraphWire wire);
        void Visit(CyAnalogGraphWireParasitic parasitic);
        void Visit(CyAnalogGraphPermute permute);
        void Visit(CyAnalogGraphMux mux);
        void Visit(CyAnalogGraphMuxArm arm);
    }
}
