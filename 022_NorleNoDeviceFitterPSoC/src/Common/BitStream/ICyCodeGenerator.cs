/*
 * A code generator names the header includes it needs and appends its init code to two builders.
 */
using System.Collections.Generic;
using System.Text;

namespace NorleNo.Device.FitterPSoC.Common.BitStream
{
   interface ICyCodeGenerator
    {
        IEnumerable<string> GetRequiredHeaderIncludes();
        void AppendInitString(StringBuilder ret, StringBuilder post, string indent);
   }
}
