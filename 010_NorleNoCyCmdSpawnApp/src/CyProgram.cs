/*
 * Sets up an unattended console app with no features, runs a command filter on the arguments, and
 * returns its result as the exit code.
 */
using NorleNo.Common.Base;

namespace NorleNo.CyCmdSpawnApp
{
    class CyProgram
    {
        static int Main(string[] args)
        {
            using (var unused = CyApp.CreateConsoleUnattendedApp(args, new CyAppFeatureCfg[0]))
            {
                // Nested inside the app's block, so the filter is disposed before the app.
                using (var filter = new CyCmdAppFilter())
                {
                    return (int)((CyAppFilter)filter).Run(args);
                }
            }
        }
    }
}
