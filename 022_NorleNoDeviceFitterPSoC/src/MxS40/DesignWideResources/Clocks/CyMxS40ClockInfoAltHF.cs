/*
 * Represents an alternate high-frequency clock in the clock model. It passes a fixed GUID and the
 * name "AltHF" to CyMxS40ClockInfoAltClk, together with the CyAltClockInfo that describes it and,
 * when loading, the stored config. It adds only editor cloning and a tooltip that names the
 * alternate clock's source.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    class CyMxS40ClockInfoAltHF : CyMxS40ClockInfoAltClk
    {
        #region Constructor(s)
        public CyMxS40ClockInfoAltHF(
            CyAltClockInfo info)
            : base(
            GUID,
            NAME,
            info)
        {
        }

        public CyMxS40ClockInfoAltHF(
            CyAltClockInfo info,
            CyDictionary<string, CyResourceEntry> config)
            : base(
            GUID,
            NAME,
            info,
            config)
        {
        }

        private CyMxS40ClockInfoAltHF(CyMxS40ClockInfoAltHF src)
            : base(src)
        {
        }

        #endregion

        #region CyClockInfo overrides

        /// <summary>
        /// The private copy constructor gives the editor its own instance built from this one
        /// through base(src).
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoAltHF(this);
        }

        public override string GetToolTip()
        {
            // The tooltip is the resource format string filled with AltClockInfo.SourceName, so it
            // changes with the configured source.
            return string.Format(cyp3fit.MxS40ClockToolTipAltHF, AltClockInfo.SourceName);
        }
        #endregion

        #region Public data
        public const string GUID = "ADA77A51-2EDA-49E0-9358-E7A5F2860024";
        /// <summary>
        /// ID and GUID hold the same string, so a lookup by either finds this clock.
        /// </summary>
        public const string ID = GUID; // the name the model gives it
        #endregion

        #region Constants

        internal const string NAME = "AltHF";

        #endregion

    }
}
