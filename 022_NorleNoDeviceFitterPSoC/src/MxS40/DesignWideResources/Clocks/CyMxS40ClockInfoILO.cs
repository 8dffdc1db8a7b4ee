/*
 * Describes a root clock with no source and no divider, defaulting to enabled at 32 kHz, whose
 * only extra setting is whether it runs in hibernate. Solving copies the desired period into the
 * solution unchanged, no design-rule checks run, and accuracy is not recalculated from any other
 * clock. The hibernate flag is a stored property with key run_in_hibernate and a default of true.
 * The config constructor loads the flag, the copy constructor duplicates it, and ConfigProperties
 * lists it before the base properties. Configure sets the enabled state and the flag, and
 * DidDWREditorChange compares just those two.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
	internal class CyMxS40ClockInfoILO
        : CyMxS40ClockInfo
    {
        #region Constants

        public const string GUID = "86410BAB-C607-4C16-A245-8987C7D5B200";
        public const string ID = GUID; // the name the model gives it
        internal const string NAME = "ILO";

        /// <summary>
        /// The reference GUID and name are empty because this clock takes no source.
        /// </summary>
        private static readonly CyClockInfoDefaults DEFAULTS = new CyClockInfoDefaults(
            NAME,
            NAME,                 //netlistName
            true,                 //enabled
            CyClockScope.Local,
            CyClockDeriveType.New,
            0,                      // divider
            32.0,
            CyFrequency.KHZ_UNIT,
            String.Empty,           // refClkGuid
            String.Empty,           // refClkName
            10.0,                 // plusAccuracy
            10.0);                // minusAccuracy

        /// <summary>
        /// Both constructors set plus and minus accuracy to ACCURACY_CALIBRATED, which is 10
        /// percent.
        /// </summary>
        private const int ACCURACY = 30;
        private const int ACCURACY_CALIBRATED = 10;
        #endregion

        #region Constructors

        public CyMxS40ClockInfoILO()
            : base(
                    GUID,
                    NAME,
                    NAME,
                    ACCURACY_CALIBRATED, 
                    ACCURACY_CALIBRATED,
                    DEFAULTS)
        {
        }

        public CyMxS40ClockInfoILO(CyDictionary<string, CyResourceEntry> config)
            : base(
                    GUID,
                    config,
                    DEFAULTS)
        {
            // This overwrites any accuracy the base constructor took from config or DEFAULTS, so a
            // loaded ILO ends up at ±10 percent.
            PlusAccuracyPercent = ACCURACY_CALIBRATED;
            MinusAccuracyPercent = ACCURACY_CALIBRATED;

            // Reads the stored hibernate setting from the same config the base constructor used.
            m_runInHibernate.InitValueFromStoredValue(config);
        }

        private CyMxS40ClockInfoILO(CyMxS40ClockInfoILO src)
            : base(src)
        {
            // Field initializers run before the base constructor, so without this line the clone
            // would keep the initializer's default of true instead of the source's setting.
            m_runInHibernate = new CyClockInfoBoolProperty(src.m_runInHibernate);
        }

        #endregion

        #region Properties

        private const string CLK_KEY_RUN_IN_HIBERNATION = "run_in_hibernate";
        /// <summary>
        /// The default of true holds unless the config constructor reloads the value or the copy
        /// constructor replaces it.
        /// </summary>
        private CyClockInfoBoolProperty m_runInHibernate = new CyClockInfoBoolProperty(CLK_KEY_RUN_IN_HIBERNATION, true);
        public bool RunInHibernation
        {
            get { return m_runInHibernate.Value; }
            protected set { m_runInHibernate.Value = value; }
        }
        #endregion

        #region CyMxS40ClockInfo

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            //  Nothing to check.
        }

        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.Clk);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // With no source and no divider, the actual period is the desired period, so a 32 kHz
            // setting solves to 32 kHz.
            SetSolution(string.Empty, string.Empty, 0, DesiredPeriod, default(CyClockWaveform));
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Configures a clock element to use the specified values.
        /// </summary>
        /// <param name="enabled"></param>
        /// <param name="runInHibernation"></param>
        public void Configure(bool enabled, bool runInHibernation)
        {
            Enabled = enabled;

            RunInHibernation = runInHibernation;
        }
        #endregion

        #region Editor

        /// <summary>
        /// Check if the clock's tuning values have changed.
        /// </summary>
        /// <param name="clk">The clock info instance being compared to.</param>
        /// <returns>True if a tuning value has change; otherwise false.</returns>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // The cast throws if clk is not an ILO, so callers must pass an instance of the same
            // type.
            var xclk = (CyMxS40ClockInfoILO)clk;
            var isEqual = (Enabled == xclk.Enabled &&
                           RunInHibernation == xclk.RunInHibernation);

            return !isEqual;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoILO(this);
        }
        #endregion

        /// <summary>
        /// This iterator yields the hibernate flag first, then every base property in the base's
        /// order.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                yield return m_runInHibernate;

                foreach (var prop in GetBaseConfigProperties())
                {
                    yield return prop;
                }
            }
        }

        /// <summary>
        /// Base members are reached through this helper because using base directly inside an
        /// iterator block produces unverifiable code.
        /// </summary>
        private IEnumerable<ICyClockInfoProperty> GetBaseConfigProperties()
        {
            return base.ConfigProperties;
        }

        public override string GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipILO;
        }
    }
}
