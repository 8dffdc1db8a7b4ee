/*
 * Entry point of the GDB stub process. It adds the app-data path to the arguments, sets an
 * environment flag, creates the stub application and initializes a fixed set of plugins. It then
 * runs the stub and closes the same plugins once Run returns.
 */
using System;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Debugger.GDB.Stub;
using NorleNo.Common.Transport;
using NorleNo.Common.Transport.PPDeviceIO;
using NorleNo.Framework;
using CyDebuggerPlugin = NorleNo.Common.Debugger.CyDebuggerPlugin;
using NorleNo.Common.Db.DeviceDb;

namespace NorleNo.PSoC.Debugger
{
    public static class CyPSoCGdbStub
    {
        public static void Main(string[] args)
        {
            //Pass explicit path w/ stub args
            string[] sArgs = CyApp.AddAppDataPathArg(args, "PSoC Creator");
            //Pass special debug flag w/ environmental variable
            Environment.SetEnvironmentVariable("CYCM_DEBUG_NOREPLACE", "1");
            // The instance is not kept; it is constructed before any plugin is initialized.
            new CyGdbStubApp(sArgs);

            // Both debugger plugins in this set call CyDebuggerPlugin.GetAppPlugin in Init, so the
            // CyDebuggerPlugin instance is part of the same set.
            ICyPlugin[] plugins = 
            { 
                new CyAddinManager(),
                new CyDcPlugin(),
                new CyTransportPlugin(),
                new CyDebuggerPlugin(),
                new CalleLorPlugin(),
                new CyFMDebuggerPlugin(),
                new CyPPDeviceIOPlugin()
            };
            CyPlugin.InitializePlugins(plugins);

            CyGdbStubApp.Run(sArgs);

            CyPlugin.ClosePlugins(plugins);
        }
    }
}
