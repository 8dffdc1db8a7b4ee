/*
 * Defines a clock entry that takes part in the clock model but does nothing. Its DRC checks,
 * solving, accuracy update and solution reset are empty. It reports no editor change, and cloning
 * it gives a fresh instance with the same id, names and defaults. Create builds that instance with
 * defaults for a disabled INTERNAL clock: no divider, desired frequency or source, and zero
 * tolerance with tolerance checking off.
 */
#region

using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

#endregion
namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    internal class CyHobtoClockInfoError : CyHobtoClockInfo
    {
        private const bool DEFAULT_ENABLED = false;
        private const CyClockScope DEFAULT_CLOCK_SCOPE = CyClockScope.INTERNAL;
        private const CyClockDeriveType DEFAULT_DERIVE_TYPE = CyClockDeriveType.UNDEFINED;
        private const uint NO_DIVIDER = 0;
        private const double NO_DESIRED_FREQ = 0.0;
        private const byte NO_DESIRED_UNIT = 0;
        private const string NO_SOURCE_ID = "";
        private const string NO_SOURCE_NAME = "";
        private const double DEFAULT_PLUS_TOLERANCE = 0;
        private const double DEFAULT_MINUS_TOLERANCE = 0;
        private const bool DEFAULT_CHECK_TOLERANCE = false;
        /// <summary>
        /// Kept so that CloneForEditor can rebuild the clone from the same defaults.
        /// </summary>
        private readonly CyClockInfoDefaults m_defaults;

        /// <summary>
        /// Passes zero plus and minus accuracy to the base, skipping any config dictionary.
        /// </summary>
        protected CyHobtoClockInfoError(string clkId, string name, string netlistName,
                                    CyClockInfoDefaults def)
            : base(clkId, name, netlistName, 0, 0, def)
        {
            m_defaults = def;
        }

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
           
        }

        protected override void PerformSolve(ICyClockModel model)
        {
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {

		    
        }

        public override void ResetSolution()
        {

        }

        /// <summary>
        /// Always false, so editor edits are never reported as changes for this clock.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            return false;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyHobtoClockInfoError(Id, DisplayName, NetlistName, m_defaults);
        }

		public static CyHobtoClockInfoError Create(string clkId, string name, string netlistName)
		{
			// Every field uses the constants above: disabled, UNDEFINED derive type, divider 0,
			// desired frequency 0 with unit 0, empty source id and name, and zero tolerance that
			// is never checked.
			var def = new CyClockInfoDefaults(hobtoinstance: name, formalInstanceName: netlistName, enabled: DEFAULT_ENABLED, scope: DEFAULT_CLOCK_SCOPE, deriveType: DEFAULT_DERIVE_TYPE,
											  divider: NO_DIVIDER, desiredFreq: NO_DESIRED_FREQ, desiredUnit: NO_DESIRED_UNIT,
											  srcClkID: NO_SOURCE_ID, srcClkName: NO_SOURCE_NAME,
											  plusTolerancePercent: DEFAULT_PLUS_TOLERANCE, minusTolerancePercent: DEFAULT_MINUS_TOLERANCE, checkTolerance: DEFAULT_CHECK_TOLERANCE);

			return new CyHobtoClockInfoError(clkId, name, netlistName, def);
		}
    }
}
