/*
 * Defines the Routed2 clock, whose base can point at either the PLL1_Sel mux input or the PLL1
 * clock input. The constructors only supply fixed IDs and names, and the CyM0S8ClockInfoDsiRouted
 * base does the checking and solving.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    class CyM0S8ClockInfoDsiPLL1 : CyM0S8ClockInfoDsiRouted
    {
        #region class local constants
        /// <summary>
        /// Identifies this routed clock. The HFCLK getter recognises its two source IDs, not this
        /// one.
        /// </summary>
        public const string GUID = "223AFA12-A351-4b16-AC47-BAC268E7B826";
        internal const string NAME = "Routed2";
        #endregion // class local constants

        public CyM0S8ClockInfoDsiPLL1()
            : base(GUID, NAME, 
                "BA1FF31D-570B-4ee4-8086-5A1087FF2AD2", "PLL1_Sel", // mux input
                "3CF048D2-8DE2-48ce-836E-C46FE3B10287", "PLL1") // clock input
        { }

        #region constructors
        /// <summary>
        /// Same fixed sources as the parameterless constructor, plus a config dictionary handed to
        /// the base.
        /// </summary>
        public CyM0S8ClockInfoDsiPLL1(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, NAME, config,
                "BA1FF31D-570B-4ee4-8086-5A1087FF2AD2", "PLL1_Sel", // mux input
                "3CF048D2-8DE2-48ce-836E-C46FE3B10287", "PLL1") // clock input
        {
        }

        private CyM0S8ClockInfoDsiPLL1(CyM0S8ClockInfoDsiPLL1 src)
            : base(src) { }
        #endregion // constructors

        /// <summary>
        /// Uses the private copy constructor so edits in the editor touch a separate instance.
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoDsiPLL1(this);
        }
    }
}
