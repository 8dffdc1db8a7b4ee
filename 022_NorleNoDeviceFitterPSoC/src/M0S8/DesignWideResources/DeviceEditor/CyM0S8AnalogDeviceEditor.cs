/*
 * The M0S8 analog device editor, which can only be built through the creator in SetupInfo because
 * its constructor is private. It formats build messages as the title and the time on separate
 * lines, and it refreshes the model's device-editor path before the base runs each time it is
 * shown.
 */
using System.Drawing;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;
using NorleNo.Device.FitLib;
using NorleNo.Framework;
using System;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.DeviceEditor
{
    class CyM0S8AnalogDeviceEditor : CyAnalogDeviceEditor<CyM0S8AnalogDeviceModel>
    {
		#region Constructor

		private CyM0S8AnalogDeviceEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
			: base(dwrMgr, framework)
		{
		}

		#endregion
		#region WW Fitter Interface

		/// <summary>
		/// Each read returns a new tuple, and its creator lambda makes a fresh editor on every
		/// call.
		/// </summary>
		public static Tuple<String, Image, CyDwrEditorCreator> SetupInfo
		{
			get
			{
				return new Tuple<String, Image, CyDwrEditorCreator>(
						cyfitlib.AnalogDeviceEditor,
						cyfitlib.AnalogImage,

                        new CyDwrEditorCreator((dwrMgr, fwk) =>
                        {
                            return new CyM0S8AnalogDeviceEditor(dwrMgr, fwk);
                        })
				);
			}
		}



		protected override string GetBuildResultsMsg(string title, string time)
		{
			return title + System.Environment.NewLine + time;
		}

		#endregion
		#region Overrides

		public override void Shown()
        {
            ResModel.UpdateDeviceEditorPath();
            base.Shown();
        }

	    #endregion
    }
}
