/*
 * Provides this fitter's flash security editor, keeping it in step with bootloader data and
 * locking it for bootloadable projects. The constructor subscribes to the system model's
 * bootloader data event so the editor reloads from its model whenever that data changes, and
 * Dispose removes the handler. UpdateEditable disables editing, with an explanatory message, when
 * the owning project builds as BOOTLOADABLE.
 */
using System;
using System.Drawing;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.FlashSecurity;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Systems;


namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.FlashSecurity
{
    internal class CyPkFlashSecurityEditor : CyFlashSecurityEditor
    {
        /// <summary>
        /// Supplies the editor's name, its image and a factory for creating it; the factory ignores
        /// its framework argument.
        /// </summary>
        public static Tuple<string, Image, CyDwrEditorCreator> SetupInfo
        {
            get
            {
                return new Tuple<string, Image, CyDwrEditorCreator>(
                    cyfitlib.FlashSecurityName,
                    cyfitlib.FlashSecurityImage,
                    new CyDwrEditorCreator((dwrMgr, fwk) => new CyPkFlashSecurityEditor(dwrMgr)));
            }
        }

        private CyPkFlashSecurityEditor(ICyResourceEditorMgr dwrMgr)
            : base(dwrMgr)
        {
            CyPkSystemModel sysModel = ResModel.DWRMgr.GetResourceModel<CyPkSystemModel>(CyResourceType.SYSTEM);
            sysModel.BootloaderDataChanged += BtldrDataChanged;
        }

        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                CyPkSystemModel sysModel = ResModel.DWRMgr.GetResourceModel<CyPkSystemModel>(CyResourceType.SYSTEM);
                if (sysModel != null)
                {
                    // Removing the handler stops the system model from holding a reference to this
                    // editor and calling it after disposal.
                    sysModel.BootloaderDataChanged -= BtldrDataChanged;
                }
            }
            base.Dispose(wasUser);
        }

        private void BtldrDataChanged(object sender, CyBootloaderEventArgs args)
        {
            UpdateDataFromModel();
        }

        protected override void UpdateEditable(ICyResourceMgr dwrMgr)
        {
            if (DisplayControl != null && dwrMgr != null)
            {
                var project = dwrMgr.GetOwningProject<LanlaToProjectPSoCExe>();
                if (project != null)
                {
                    // Only the BOOTLOADABLE variation locks the editor; BOOTLOADABLE_ARM and every
                    // other variation stay editable.
                    bool editable = project.BuildVariation != DralaLixProjectVariation.BOOTLOADABLE;
                    SetEditable(editable, cyp3fit.NotValidForBootloadable);
                }
            }
        }
    }
}
