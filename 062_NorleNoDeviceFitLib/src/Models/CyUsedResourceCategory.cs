// Written from its callers (absent from the first commit): the kinds of device resource the fitter's
// resource report counts a used block under (callers use several names for some kinds).
namespace NorleNo.Device.FitLib.Models
{
    public enum CyUsedResourceCategory
    {
        Route,
        Lab,
        IO,
        Memory,
        DigitalMacro,
        AnalogMacro,
        PowerAnalogAmuxPeripheral,
        CommunicationIntfPeripheral,
        InterfaceIntfPeripheral,
        VideoIntfPeripheral,
        ADC,
        PWM,
        Capacitive,
        FixedFunctionLight,
        CPU_ONLY,
        CUSTOMER_ONLY,
        INTERNAL,
        /// <summary>Not shown in the resource meter.</summary>
        Removed,
        DIGITAL = DigitalMacro,
        COMMUNICATION = CommunicationIntfPeripheral,
    }
}
