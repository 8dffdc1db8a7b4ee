/*
 * Describes the AltLF clock as a form of the shared alternate-clock base, fixing its GUID and
 * display name and leaving everything else to that base. Constructors either build from the
 * alternate-clock info alone or also restore stored configuration, and the private copy
 * constructor backs CloneForEditor.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40ClockInfoAltLF : CyMxS40ClockInfoAltClk
    {
        #region Constants

        public const string GUID = "63BF4BA1-4624-4B9D-AEA0-72DC726D25DD";
        public const string ID = GUID; // the name the model gives it
        internal const string NAME = "AltLF";

        #endregion

        public CyMxS40ClockInfoAltLF(CyAltClockInfo info)
            : base(GUID, NAME, info)
        {

        }

        public CyMxS40ClockInfoAltLF(CyAltClockInfo info, CyDictionary<string, CyResourceEntry> config)
            : base(GUID, NAME, info, config)
        {
        }

        /// <summary>
        /// Used only by CloneForEditor, so the editor gets a separate instance built from this one.
        /// </summary>
        private CyMxS40ClockInfoAltLF(CyMxS40ClockInfoAltLF src)
            : base(src)
        {
        }

        #region Single Editor

        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoAltLF(this);
        }

        public override string GetToolTip()
        {
            // Inserts the source name held in AltClockInfo into the resource tooltip format.
            return string.Format(cyp3fit.MxS40ClockToolTipAltLF, AltClockInfo.SourceName);
        }

        #endregion
    }
}
