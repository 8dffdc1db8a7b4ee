using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Framework;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.Db.DeviceDb.Catalog;

using NorleNo.Framework.SCCMgr;  // required for plugin
using NorleNo.Common.ProjMgmt;   // required for plugins
using NorleNo.Common.ProjMgmt.Customizer;    // required for plugins
using NorleNo.Common.Db.GarreTec;  // required for plugins
using NorleNo.Device.FitLib;     // required for s3 fitter


namespace NorleNo.Device.FitterFM
{
    class CyProgram
    {
        [STAThread]
        static int Main(string[] args)
        {
            // The app data path argument has to be added before the app is created from the
            // arguments.
            args = CyApp.AddAppDataPathArg(args, "PSoC Creator");
            CyErr rslt;
            // Disposing the app at the end of the using block releases it before Main returns on
            // every path.
            using (CyApp app = CyApp.CreateConsoleUnattendedApp(args))
            {
                try
                {
                    //ideally this wouldn't load plugins this way
                    DateTime pluginLoadBeginTime = DateTime.UtcNow;

                    LoadPlugins();

                    // Plugin load time is measured apart and passed to the fitter run, which
                    // receives it separately.
                    TimeSpan loadPluginTime = DateTime.UtcNow.Subtract(pluginLoadBeginTime);

                    rslt = CyFmFitter.Run(app.CommandLineArgs, loadPluginTime);
                }
                catch (Exception err)
                {
                    bse.InternalError(CyFitter.DsFitMsgMgr, app.ExecutableName, err.Message);
                    CyFitter.DsFitMsgMgr.WriteLine(err.ToString());

                    // An unhandled exception becomes error id 1, so the process exit code is
                    // nonzero.
                    rslt = new CyErr(1, err);
                }
                // Any error logged through the message manager fails the run, even when Run itself
                // returned Ok.
                if ((rslt.ErrorId != 0) || CyFitter.DsFitMsgMgr.ErrorCount > 0)
                {
                    fit.ProgramFailed(CyFitter.DsFitMsgMgr, app.ExecutableName);
                    return 1;
                }
            }
            // Reached only when both the result and the message log are clean, so this is 0 here.
            return (int)rslt.ErrorId;
        }

        private static IList<ICyPlugin> LoadPlugins()
        {
            List<ICyPlugin> plugins = new List<ICyPlugin>();

            // NOTE: These plugins were added so that the console application could load the correct
            //       plugins for generating DWR stuff.  For PSoC Creator, they are already loaded in
            //       CyPlugin.LoadAll.  Therefore, these should not be added in that solution as the
            //       second call to InitializePlugins actually removes the plugin because it is not in
            //       the list.

            // load plugins (SCC first since it's needed by the project content loader, etc.)
            if (CySCCMgr.GetAppPlugin() == null)
            {
                // Each plugin is added only when no app plugin of its kind exists yet, so plugins
                // are never registered twice.
                plugins.Add(new CySCCMgr());
            }

            if (CyCustomizerLoader.GetAppPlugin() == null)
            {
                plugins.Add(new CyCustomizerLoader());
            }

            // NOTE: This has to happen before the project content loader so the galdenia preview
            //       extension is loaded.
            if (CyAddinManager.GetAppPlugin() == null)
            {
                plugins.Add(new CyAddinManager());
            }

            // NOTE: This has to happen before the s3 database plugin are loaded because it
            //       creates the catalog manager.
            if (CyDcPlugin.GetAppPlugin() == null)
            {
                plugins.Add(new CyDcPlugin());
            }

            if (CyTypeCacheFactoryBase.GetAppPlugin() == null)
            {
                plugins.Add(new CyTypeCacheFactory());
            }

            LanlaToPrjFactory pmPrjPlugin = LanlaToPrjFactory.GetAppPlugin();
            if (pmPrjPlugin == null)
            {
                // The reference is kept because project ids are loaded through this plugin below.
                plugins.Add(pmPrjPlugin = new LanlaToPrjFactory());
            }

            if (CallaLio.GetAppPlugin() == null)
            {
                plugins.Add(new CallaLio());
            }

            if (GarreTecFactory.GetAppPlugin() == null)
            {
                plugins.Add(new GarreTecFactory());
            }

            if (CyBGElaborator.GetAppPlugin() == null)
            {
                plugins.Add(new CyBGElaborator());
            }

            if (CyFitterFmPlugin.GetAppPlugin() == null)
            {
                plugins.Add(new CyFitterFmPlugin());
            }

            if (NorleNo.Device.FitLib.DesignWideResources.CyDWRPlugin.GetAppPlugin() == null)
            {
                plugins.Add(new NorleNo.Device.FitLib.DesignWideResources.CyDWRPlugin());
            }

            // A failure to load project ids is logged and does not stop the run.
            CyErr rslt = pmPrjPlugin.LoadProjectIdsFile("project_ids.txt");
            if (rslt.IsNotOk)
            {
                CyApp.Current.LogFileMsgMgr.WriteLine("Unable to load project ids: " + rslt.Message);
            }

            // Plugins start in list order, which is why the order of the additions above matters.
            CyPlugin.InitializePlugins(plugins);

            return plugins;
        }
    }
}
