using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    /// <summary>
    /// The built-in pump clock is an automatic clock with a fixed name and a fixed target. It has
    /// no tolerance, so its divider is just the nearest one.
    /// </summary>
    class CyClockInfo2PumpClk : CyClockInfo2Auto
    {
        #region Clock Config Properties

        public const string GUID = "25DEB02C-9C34-48fe-9589-089E8BFD03CC";

        // This has to be the same as DEFAULT_NAME in CyPumpClk.h
        public const string NAME = "PumpClk";

        private const double DEFAULT_FREQ = 10;
        private const byte DEFAULT_UNIT = 6;
        private const uint DEFAULT_DIVIDER = 1;
        #endregion


        #region Clock Method

        /// <summary>
        /// Returns true if the given clock name is the name of this built-in clock
        /// </summary>
        public static bool IsReservedName(string name)
        {
            // The name match ignores case, so any case of the fixed name counts as reserved.
            return (string.Compare(NAME, name, true) == 0);
        }

        public CyClockInfo2PumpClk(bool startOnReset)
            : base(GUID,
                   NAME,
                   NAME,
                   CyClockScope.DesignWide, 
                   DEFAULT_FREQ,
                   DEFAULT_UNIT,
                   false,
                   0,
                   0,
                   false,
                   string.Empty,
                   string.Empty,
                   DEFAULTS)
        {
            StartOnReset = startOnReset;
        }

        public CyClockInfo2PumpClk(string clkID, CyDictionary<string, CyResourceEntry> config)
            : base(clkID, config, DEFAULTS)
        {
        }

        private CyClockInfo2PumpClk(CyClockInfo2PumpClk src)
            : base(src)
        {
        }

        /// <summary>
        /// With this false, PerformSolve treats both tolerances as 0 whatever the stored values
        /// are.
        /// </summary>
        public override bool UseTolerance { get { return false; } }

        public override CyClockInfo CloneForEditor()
        {
            return new CyClockInfo2PumpClk(this);
        }

        /// <summary>
        /// Check if the clock name is preserved
        /// </summary>
        /// <returns>true if clock name is preserved</returns>
        protected override bool DRC_IsPreservedClockName(CyHobtoClockModel model)
        {
            // S3458 Clocks custom names should not be reserved names, we should not report any error when the PumpClk's name is used
            return false;
        }

        // built in pump clock can use global clock divider
        public static readonly CyClockInfoDefaults DEFAULTS = CreateDefaults(CyClockDeriveType.AutoSelect, 0, 0, false);
        #endregion
    }
}
