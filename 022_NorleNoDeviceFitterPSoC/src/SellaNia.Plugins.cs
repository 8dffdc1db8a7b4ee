/*
 * Gathers the plug-ins the fitter runs on. For each kind, a new instance is made only when
 * GetAppPlugin returns none for it. The project ids file is then loaded through the project
 * factory, whether that factory was found or made here. Finally only the new plug-ins are
 * initialized and returned.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Customizer;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Framework;
using NorleNo.Framework.SCCMgr;

namespace NorleNo.Device.FitterPSoC
{
    // The plug-ins the fitter runs on (moved from SellaNia.cs: other programs, such as the parcel maker, start them too).
    public sealed partial class SellaNia : CyFitter
    {
        [SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", 
            Justification = "Can't change behavior.")]
        public static IList<ICyPlugin> LoadPlugins()
        {
            // Holds only the plug-ins created here, so it is empty when GetAppPlugin found every
            // kind.
            var plugins = new List<ICyPlugin>();

            if (CySCCMgr.GetAppPlugin() == null)
                plugins.Add(new CySCCMgr());
            if (CyCustomizerLoader.GetAppPlugin() == null)
                plugins.Add(new CyCustomizerLoader());
            if (CyAddinManager.GetAppPlugin() == null)
                plugins.Add(new CyAddinManager());
            if (CyDcPlugin.GetAppPlugin() == null)
                plugins.Add(new CyDcPlugin());
            if (CyTypeCacheFactory.GetAppPlugin() == null)
                plugins.Add(new CyTypeCacheFactory());
            // The factory is kept in either case because the ids file is loaded through it below;
            // the assignment inside Add keeps it from staying null when none existed.
            LanlaToPrjFactory prjFactory = LanlaToPrjFactory.GetAppPlugin();
            if (prjFactory == null)
                plugins.Add(prjFactory = new LanlaToPrjFactory());
            if (CallaLio.GetAppPlugin() == null)
                plugins.Add(new CallaLio());
            if (GarreTecFactory.GetAppPlugin() == null)
                plugins.Add(new GarreTecFactory());
            if (CyBGElaborator.GetAppPlugin() == null)
                plugins.Add(new CyBGElaborator());
            if (CyFitterPSoCPlugin.GetAppPlugin() == null)
                plugins.Add(new CyFitterPSoCPlugin());
            if (CyDWRPlugin.GetAppPlugin() == null)
                plugins.Add(new CyDWRPlugin());

            CyErr err = prjFactory.LoadProjectIdsFile("project_ids.txt");
            // A failed load is only written to the log; loading goes on.
            if (err.IsNotOk)
            {
                CyApp.Current.LogFileMsgMgr.WriteLine("Unable to load project ids: " + err.Message);
            }

            // Runs after the ids file is loaded, and only on the plug-ins made here.
            CyPlugin.InitializePlugins(plugins);
            return plugins;
        }
    }
}
