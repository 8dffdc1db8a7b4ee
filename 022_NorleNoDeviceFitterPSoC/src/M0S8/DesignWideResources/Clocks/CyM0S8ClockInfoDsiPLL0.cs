/*
 * Defines the Routed3 clock, whose base can point at either the PLL0_Sel mux input or the PLL0
 * clock input. The constructors only supply fixed IDs and names, and the CyM0S8ClockInfoDsiRouted
 * base does the checking and solving.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    class CyM0S8ClockInfoDsiPLL0 : CyM0S8ClockInfoDsiRouted
    {
        #region class local constants
        /// <summary>
        /// Identifies this routed clock. The HFCLK getter recognises its two source IDs, not this
        /// one.
        /// </summary>
        public const string GUID = "F19A89AE-D2B5-4d11-9670-CE5139C8F272";
        internal const string NAME = "Routed3";
        #endregion // class local constants

        public CyM0S8ClockInfoDsiPLL0()
            : base(GUID, NAME, 
                "25052E45-97E1-4618-A621-47712D88CDFB", "PLL0_Sel", // mux input
                "4A9DE5A6-9EF0-42af-BC8C-37DA5E390898", "PLL0") // clock input
        { }

        #region constructors
        /// <summary>
        /// Same fixed sources as the parameterless constructor, plus a config dictionary handed to
        /// the base.
        /// </summary>
        public CyM0S8ClockInfoDsiPLL0(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, NAME, config,
                "25052E45-97E1-4618-A621-47712D88CDFB", "PLL0_Sel", // mux input
                "4A9DE5A6-9EF0-42af-BC8C-37DA5E390898", "PLL0") // clock input
        {
        }

        private CyM0S8ClockInfoDsiPLL0(CyM0S8ClockInfoDsiPLL0 src)
            : base(src) { }
        #endregion // constructors

        /// <summary>
        /// Uses the private copy constructor so edits in the editor touch a separate instance.
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoDsiPLL0(this);
        }
    }
}
