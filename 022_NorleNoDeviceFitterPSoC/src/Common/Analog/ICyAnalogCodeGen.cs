/*
 * One call generates analog code and returns three text results through out parameters.
 */
namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    interface ICyAnalogCodeGen
    {
        void GenerateAnalogCode(string prefix, string indent, out string startupInfo, out string muxAPIs, out string analogHeaderInfo);
    }
}
