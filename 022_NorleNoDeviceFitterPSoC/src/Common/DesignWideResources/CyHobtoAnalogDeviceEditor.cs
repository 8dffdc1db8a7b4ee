/*
 * Analog resource editor for this device family, created only through the factory delegate in
 * SetupInfo, since its constructor is private. SetupInfo pairs that delegate with the editor's
 * title and image. Build results appear as the title and time on separate lines. Each time the
 * editor is shown, it refreshes the model's device path before the base class handles Shown.
 */
using System;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources
{
    namespace DeviceEditor
    {
        class CyHobtoAnalogDeviceEditor : CyAnalogDeviceEditor<CyHobtoAnalogDeviceModel>
        {
            public static Tuple<string, System.Drawing.Image, CyDwrEditorCreator> SetupInfo
            {
                get
                {
                    return new Tuple<string,System.Drawing.Image,CyDwrEditorCreator>(cyfitlib.AnalogDeviceEditor,
                                                                                     cyfitlib.AnalogImage,
                                                                                     (dwrMgr, fwk) => { return new CyHobtoAnalogDeviceEditor(dwrMgr, fwk); });
                }
            }

            private CyHobtoAnalogDeviceEditor(NorleNo.Common.Db.DeviceDb.Catalog.ICyResourceEditorMgr dwrMgr, NorleNo.Framework.NorleNoFramework framework)
                : base(dwrMgr, framework)
            {
                
            }

            protected override string GetBuildResultsMsg(string title, string time)
            {
                return title + Environment.NewLine + time;
            }

            public override void Shown()
            {
                // Refreshing before base.Shown lets the base editor work from the device path and
                // architecture name that the current custom fitter options give.
                ResModel.UpdateDeviceEditorPath();
                base.Shown();
            }
        }
    }
}
