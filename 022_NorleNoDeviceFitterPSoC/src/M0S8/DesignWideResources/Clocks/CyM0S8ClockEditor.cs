/*
 * Clock editor for M0S8 design-wide resources. It edits the system clocks on a clone of the
 * resource model in a modal dialog and copies the clone back only when the dialog closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Framework;
using NorleNo.Device.FitLib;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyM0S8ClockEditor : CyHobtoClockEditor<CyM0S8ClockModel>
    {
        public static Tuple<string, Image, CyDwrEditorCreator> SetupInfo
        {
            get
            {
                // The creator lambda is the only way to build this editor, since its constructor
                // is private.
                return new Tuple<string, Image, CyDwrEditorCreator>(cyfitlib.Clocks, (Image)cyfitlib.ClockImage, (dwrMgr, fwk )=> new CyM0S8ClockEditor(dwrMgr, fwk));
            }
        }

        private CyM0S8ClockEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        protected override void EditSystemClocks(string clkId)
        {
            // Editing a clone means Cancel discards every change; the using block disposes the
            // dialog after it closes.
            CyM0S8ClockModel resClone = (CyM0S8ClockModel)ResModel.CloneForEditor();
            using (CyM0S8SystemClocksEditor clocksEditor = new CyM0S8SystemClocksEditor(resClone, DWRMgr, Locked, clkId))
            {
                if (clocksEditor.ShowDialog() == DialogResult.OK)
                {
                    ResModel.ImportFromEditor(resClone);
                }
            }
        }

    }
}
