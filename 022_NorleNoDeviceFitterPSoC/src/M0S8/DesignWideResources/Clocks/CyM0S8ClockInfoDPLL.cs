using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    /// <summary>
    /// A PLL clock sourced from the IMO. It has no DRCs, no solve step and no accuracy update, and
    /// it never reports an editor change.
    /// </summary>
    internal class CyM0S8ClockInfoDPLL : CyHobtoClockInfo
    {
        /// <summary>
        /// GUID for DPLL clock in the catalog
        /// </summary>
        public const string GUID = "FB066572-3C6A-4af1-9D7F-D812A1E61DCD";
        internal const string NAME = "DPLL";

        /// <summary>
        /// Fixed at construction and kept by copies; decides whether this clock can be a local
        /// clock source.
        /// </summary>
        private readonly bool m_hasRoutedClocks;

        #region defaults

        /// <summary>
        /// The defaults name the IMO as the source clock.
        /// </summary>
        private static readonly CyClockInfoDefaults DEFAULTS = new CyClockInfoDefaults(
            NAME,
            NAME,
            false,
            CyClockScope.GLOBAL,
            CyClockDeriveType.DISCRETE,
            0u,
            0,
            0,
            CyM0S8ClockInfoIMO.GuidIMO,
            CyM0S8ClockInfoIMO.NAME,
            0,
            0,
            false);

        #endregion defaults


        #region constructors

        /// <summary>
        /// Constructor. Initial config is empty - use default values
        /// </summary>
        public CyM0S8ClockInfoDPLL(bool hasRoutedClocks) :
            base(GUID, NAME, NAME, 0, 0, DEFAULTS)
        {
            m_hasRoutedClocks = hasRoutedClocks;
        }

        /// <summary>
        /// Constructor. Initialize from the stored values
        /// </summary>
        /// <param name="config">The dictionary of config parameters</param>
        public CyM0S8ClockInfoDPLL(CyDictionary<string, CyResourceEntry> config, bool hasRoutedClocks)
            : base(GUID, config, DEFAULTS)
        {
            m_hasRoutedClocks = hasRoutedClocks;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        private CyM0S8ClockInfoDPLL(CyM0S8ClockInfoDPLL src)
            : base(src)
        {
            m_hasRoutedClocks = src.m_hasRoutedClocks;
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// Only devices with routed clocks can pick this clock as an existing local source.
        /// </summary>
        public override bool IsValidExistingLocalClkSrc { get { return m_hasRoutedClocks; } }

        #endregion properties


        #region methods

        /// <summary>
        /// Configure the clock
        /// </summary>
        /// <param name="freq"></param>
        /// <param name="enabled"></param>
        public void Configure(CyFrequency freq, bool enabled)
        {
            // The period is derived in Hz so that fractional MHz entries are kept.
            DesiredPeriod = CyFrequency.FreqToPeriod(freq.GetFrequencyIn(CyFrequencyUnits.HZ), (byte)CyFrequencyUnits.HZ);
            Enabled = enabled;
        }

        /// <summary>
        /// A fixed accuracy of 2, whatever the configuration.
        /// </summary>
        public static double GetAccuracy()
        {
            return 2;
        }

        #endregion methods

        #region Clock Check Methods


        /// <summary>
        /// Checks if the config of this clock represented is OK.  If the checks fail, adds a clock level
        /// DRC to the hobtor clock model.
        /// </summary>
        /// <param name="model">The clock model to check DRCs for.</param>
        /// <param name="info">Elaboration information</param>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {

        }


        #endregion Clock Check Methods

        /// <summary>
        /// Empty, so the solution stays whatever the base set.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
        {
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
        }

        /// <summary>
        /// Compares this clock to the specified clock to see if any properties are
        /// different.  This is used in Clock DWR to determine if settings have changed
        /// and that we need to allow the user to apply their changes.
        /// </summary>
        /// <param name="clk">The clock to compare properties to</param>
        /// <returns>true if there was a property change; otherwise false.</returns>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // Always false, so editing this clock never marks the editor as changed.
            return false;
        }

        /// <summary>
        /// Clones this object for the PSoC4 clock editor
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoDPLL(this);
        }

        /// <summary>
        /// Empty, so a reset leaves the current solution in place.
        /// </summary>
        public override void ResetSolution()
        {
        }
    }
}
