/*
 * Passes the command-line arguments to a CyAppFilter and returns its result, cast to int, as the
 * process exit code.
 */
using NorleNo.Common.Base;

namespace NorleNo.DravaVo
{
    internal class Program
    {
        private static int Main(string[] args)
        {
            // The using block disposes the filter once Run returns or throws.
            using (CyAppFilter cyStart = new CyAppFilter())
            {
                var result = cyStart.Run(args);
                return (int) result;
            }
        }
    }
}
