/*
 * Exposes designer features to automation: a settings object registered with the application
 * settings, a wrapper around the component catalog, and token-based waiting for background
 * elaboration. WaitForUpdates polls every 100 ms, in one of two loops depending on whether the
 * active schematic group uses a BGU tuner.
 */
using System;
using System.Threading;
using NorleNo.CyAutomation;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.GarreTec.Properties;
using NorleNo.Extensions.Common;
using NorleNo.Framework;
using NorleNo.Gde.Common.BgUpdater.Tuner;
using NorleNo.Gde.Schematic;
using NorleNo.Gde.Schematic.Symbolcatalog;

namespace NorleNo.Gde.Common
{
    public class CyAutoGdeMgr : CyAutoFwkBase, ICyAutoGdeMgr
    {
        private class CyAutoGdeSettings : CyAutoFwkBase, ICyAutoGdeSettings
        {
            public CyAutoGdeSettings(NorleNoFramework fwk) : base(fwk) {}

            #region ICyAutoGdeSettings members
            private GarreTecSettings GetS3DbSettings()
            {
                // Fetched again on every get and set rather than kept in a field.
                return CyApp.AquireSettings<GarreTecSettings>();
            }
            public bool ShowHiddenCatalogComponents
            {
                get 
                {
                    return SafeCallCustom(() =>
                                            {
                                                var s3DbSettings = GetS3DbSettings();
                                                return s3DbSettings.ShowHiddenComponents;
                                            });
                }
                set 
                {
                    // The write happens inside SafeCallCustom; the lambda's return value is
                    // discarded.
                    SafeCallCustom(() =>
                                        {
                                            var s3DbSettings = GetS3DbSettings();
                                            s3DbSettings.ShowHiddenComponents = value;
                                            return value;
                                        });
                }
            }
            #endregion
        }

        private CyAutoGdeCatalog m_catalog;

        public CyAutoGdeMgr(NorleNoFramework fwk, CyComponentCatalog catalog) : base(fwk)
        {
            var appSettings = fwk.AutomationApp.ApplicationSettings as CyAutoAppSettings;

            // The settings object is registered with the application settings before the catalog
            // wrapper is built.
            appSettings.RegisterGdeMgrSettings(new CyAutoGdeSettings(fwk));

            m_catalog = new CyAutoGdeCatalog(fwk, catalog);
        }

        #region ICyAutoGdeMgr members

        ICyAutoGdeCatalog ICyAutoGdeMgr.CompCatalog
        {
            get
            { 
                return m_catalog;
            }
        }

        object ICyAutoGdeMgr.AcquireUpdateToken()
        {
            // The token returned here is the one WaitForUpdates expects.
            return SafeCallCustom(() => CyBGElaborator.GetAppPlugin().AcquireUpdateToken());
        }
        CyAutoErr ICyAutoGdeMgr.WaitForUpdates(object token, int timeOutInMs)
        {
            // Determining whether automation is using a BGU tuner
            var design = CyCustomizer.DesignManager.ActiveDesign;
            // With no active design, the elaboration loop below is used.
            var isBGUTuner = design != null && CyTunerPipeline.IsBGUTuner(design.WorkspaceGuidWithFallback, design.ActiveSchematicGroup.Name);

            // Check for elaboration to complete
            if (!isBGUTuner)
            {
                var startedWaiting = DateTime.Now;
                var waitForElab = true;
                // Polls with a zero wait and sleeps 100 ms between polls, until a poll returns
                // false or the elapsed wall-clock time reaches timeOutInMs. With a timeout of zero
                // or less, no poll runs and the timeout error is returned.
                while (waitForElab && (DateTime.Now - startedWaiting).TotalMilliseconds < timeOutInMs)
                {
                    waitForElab = SafeCallCustom(() => CyBGElaborator.GetAppPlugin().WaitForUpdate(token, 0));
                    if (waitForElab)
                        Thread.Sleep(100);
                }

                if (waitForElab)
                    return new CyAutoErr("Timeout expired -- elaboration not up to date.");

                return CyAutoErr.Ok;
            }

            // BGU tuner waits for the BGU to complete
            int timeout = timeOutInMs;
            bool upToDate = false;
            do
            {
                // timeout starts at timeOutInMs and only falls, so each pass sleeps 100 ms,
                // subtracts 100 and polls. With 350, the polls follow the drops to 250, 150, 50
                // and -50, four in all, and at least one poll always runs.
                if (timeout <= timeOutInMs)
                {
                    Thread.Sleep(100);
                }

                timeout -= 100;

                upToDate = SafeCallCustom(() => CyBGElaborator.GetAppPlugin().WaitForUpdate(token, 0));
            } while (timeout > 0 && !upToDate);

            // The loop stops as soon as a poll returns true, so false here means the budget ran
            // out.
            if (!upToDate)
            {
                return new CyAutoErr("Timeout expired -- elaboration not up to date.");
            }

            return CyAutoErr.Ok;
        }

        #endregion
    }
}
