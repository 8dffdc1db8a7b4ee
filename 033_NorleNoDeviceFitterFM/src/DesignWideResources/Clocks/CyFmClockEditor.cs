/*
 * Provides the clock editor for this device family; SetupInfo hands the host a title, an image and
 * a factory, since the constructor is private. System clocks are edited on a separate
 * CyFmClockModel in a modal dialog and imported back only on OK. Adding or editing design-wide
 * clocks does nothing, and the toolbar is empty. Each row's info also gets a clock-domain text
 * built from the domain flags.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;

using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

using NorleNo.Framework;
#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    class CyFmClockEditor : CyClockEditor<CyFmClockModel, CyFmClockTV>
    {
        public static Tuple<string, Image, CyDwrEditorCreator> SetupInfo
        {
            get
            {
                // The factory lambda is the only way outside code can create an editor, since the
                // constructor is private.
                return new Tuple<string, Image, CyDwrEditorCreator>(cyfitlib.Clocks, cyfitlib.ClockImage,
                    (ICyResourceEditorMgr dwrMgr, NorleNoFramework fwk) => new CyFmClockEditor(dwrMgr, fwk));
            }
        }

        private CyFmClockEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework, new CyFmClockTV(), CyResourceType.DesignWide)
        {
        }

        protected override void EditSystemClocks(string clkId)
        {
            // The dialog works on clockModel, and ResModel receives its changes only through
            // ImportFromEditor when the dialog returns OK.
            var clockModel = new CyFmClockModel(ResModel);
            {
                using (var editor = new CyFMSystemClocksEditor(clockModel, DWRMgr, Locked))
                {
                    if (editor.ShowDialog() == DialogResult.OK)
                    {
                        ResModel.ImportFromEditor(clockModel);
                    }
                }
            }
        }

        protected override void GetIdInfo(string clkID, Dictionary<string, object> info)
        {
            base.GetIdInfo(clkID, info);

            // Dictionary.Add throws ArgumentException if the base call already added this key.
            info.Add(CyFmClockTV.ClockDomainColName, ToString(ResModel.GetClockDomain(clkID)));
        }

        private static string ToString(CyClockDomains domain)
        {
            // UNKNOWN is returned by its name alone; otherwise each set flag is listed. For
            // example, ANALOG with DIGITAL gives "ANALOG/DIGITAL", and NA shows as "N/A". With
            // none of the four flags set, the result is an empty string.
            if (domain == Common.Db.GarreTec.CyClockDomains.UNKNOWN)
                return Common.Db.GarreTec.CyClockDomains.UNKNOWN.ToString();

            var values = new List<string>();
            if ((domain & CyClockDomains.ANALOG) == CyClockDomains.ANALOG)
                values.Add(CyClockDomains.ANALOG.ToString());
            if ((domain & CyClockDomains.DIGITAL) == CyClockDomains.DIGITAL)
                values.Add(CyClockDomains.DIGITAL.ToString());
            if ((domain & CyClockDomains.FF) == CyClockDomains.FF)
                values.Add(CyClockDomains.FF.ToString());
            if ((domain & CyClockDomains.NA) == CyClockDomains.NA)
                values.Add("N/A");
            return string.Join("/", values.ToArray());
        }

		protected override void AddDesignWideClock()
		{}

        protected bool TryGetSignalFreq(string clkId, out CyFrequency freq)
        {
            // Each TryGet method returns false with a fallback value (UndefinedFreq or 0.0) for an
            // id the model does not know, so callers need not check the id first.
            if (!ResModel.IsKnownClockID(clkId))
            {
                freq = CyFrequency.UndefinedFreq;
                return false;
            }
            
            freq = ResModel.GetClockDesiredFreq(clkId);
            return true;
        }

        protected bool TryGetPlusAccuracy(string clkId, out double accuracy)
        {
            if (!ResModel.IsKnownClockID(clkId))
            {
                accuracy = 0.0;
                return false;
            }

            accuracy = ResModel.GetClockPlusAccuracyPercent(clkId);
            return true;
        }

        protected bool TryGetMinusAccuracy(string clkId, out double accuracy)
        {
            if (!ResModel.IsKnownClockID(clkId))
            {
                accuracy = 0.0;
                return false;
            }

            accuracy = ResModel.GetClockMinusAccuracyPercent(clkId);
            return true;
        }

        protected override void EditDesignWideClock(string clkID)
        {}

        public override IEnumerable<BarCommandLink> ToolbarLinks
        {
            // The empty array matches the count of 0 reported below.
            get { return new BarCommandLink[0]; }
        }

        public override int ToolbarLinksCount
        {
            get { return 0; }
        }
    }
}
