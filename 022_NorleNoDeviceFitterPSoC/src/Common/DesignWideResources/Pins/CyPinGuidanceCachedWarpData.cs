/*
 * Immutable holder for three strings: the control, Verilog and Vh2 file content. The pin model
 * caches one instance under a lock and passes each guidance worker its own copy made by Clone.
 */
namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins
{
    public class CyPinGuidanceCachedWarpData
    {
        public readonly string ControlFileContent;
        public readonly string VerilogFileContent;
        public readonly string Vh2FileContent;

        public CyPinGuidanceCachedWarpData(string controlFileContent, string verilogFileContent, string vh2fileContent)
        {
            ControlFileContent = controlFileContent;
            VerilogFileContent = verilogFileContent;
            Vh2FileContent = vh2fileContent;
        }

        public CyPinGuidanceCachedWarpData Clone()
        {
            return new CyPinGuidanceCachedWarpData(ControlFileContent, VerilogFileContent, Vh2FileContent);
        }
    }
}
