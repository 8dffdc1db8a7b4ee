/*
 * Defines the Routed4 clock, which the CyM0S8ClockInfoDsiRouted base can point at either the
 * DPLL_Sel mux input or the DPLL clock input. The constructors pass only fixed IDs and names to
 * the base, which stores them and chooses between them in Configure.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    class CyM0S8ClockInfoDsiDPLL : CyM0S8ClockInfoDsiRouted
    {
        #region class local constants
        /// <summary>
        /// Identifies this routed clock itself. It is distinct from both source IDs passed to the
        /// base.
        /// </summary>
        public const string GUID = "06587E14-7ADD-4811-9EA1-A17991CA4BBA";
        internal const string NAME = "Routed4";
        #endregion // class local constants


        public CyM0S8ClockInfoDsiDPLL()
            : base(GUID, NAME, 
                "E08F1AEE-48D4-466e-B1C4-06141E81C5F4", "DPLL_Sel", // mux input
                "FB066572-3C6A-4af1-9D7F-D812A1E61DCD", "DPLL") // clock input
        { }

        #region constructors
        /// <summary>
        /// Same fixed sources as the parameterless constructor, plus a config dictionary handed to
        /// the base.
        /// </summary>
        public CyM0S8ClockInfoDsiDPLL(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, NAME, config,
                "E08F1AEE-48D4-466e-B1C4-06141E81C5F4", "DPLL_Sel", // mux input
                "FB066572-3C6A-4af1-9D7F-D812A1E61DCD", "DPLL") // clock input
        {
        }

        private CyM0S8ClockInfoDsiDPLL(CyM0S8ClockInfoDsiDPLL src)
            : base(src) { }
        #endregion // constructors

        /// <summary>
        /// Uses the private copy constructor so the editor works on a separate instance. The base
        /// copy constructor carries over the stored source IDs and names.
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoDsiDPLL(this);
        }
    }
}
