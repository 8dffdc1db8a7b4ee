/*
 * Models the watch crystal clock, a source with no upstream clock whose solution is simply its
 * desired period as a square wave. Its accuracy is set through Configure or from stored config and
 * is never recalculated. Besides the base settings it stores an accuracy display unit, a bypass
 * flag and, only when built with csvPresent, four clock-supervision settings. That flag is fixed
 * for the object's lifetime, and config loading, cloning, ConfigProperties, CsvConfigProp and the
 * editor comparison all check it before touching those properties.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40ClockInfoWCO : CyMxS40ClockInfo
    {
        #region Constants

        public const string GUID = "3A033BA1-EB59-48AA-A483-E956063B58F7";
        public const string ID = GUID; // the name the model gives it
        internal const string NAME = "WCO";

        /// <summary>
        /// Key under which the accuracy display unit is saved in and read from config.
        /// </summary>
        private const string CLK_KEY_ACCURACY_DISP_UNIT = "accuracy_display_unit";

        #region DEFAULTS

        private static readonly CyClockInfoDefaults DEFAULTS = new CyClockInfoDefaults(
            NAME,
            NAME,
            false,
            CyClockScope.Global,
            CyClockDeriveType.SameAsClockName,
            0,
            32768,
            0,
            "",
            "",
            0,
            0,
            false);

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Readonly and set once in each constructor; when false, the four CSV property fields stay
        /// null.
        /// </summary>
        private readonly bool m_csvPresent;

        #region CSV
        #region Instantiate

        /// <summary>
        /// Plain value snapshot of the four CSV settings passed to and from the editor; it holds no
        /// link back to the clock's properties.
        /// </summary>
        public class CsvConfig
        {
            public CyMxS40ClockCSV.WcoSupervisor Supervisor { get; set; }
            public bool LossDetectionEnabled { get; set; }
            public CyMxS40ClockCSV.LossWindow LossWindow { get; set; }
            public CyMxS40ClockCSV.FaultAction LossAction { get; set; }

            /// <summary>
            /// Compares all four settings field by field; other must be non-null because its
            /// members are read directly. This overload does not override object.Equals.
            /// </summary>
            public bool Equals(CsvConfig other)
            {
                return Supervisor == other.Supervisor && LossDetectionEnabled == other.LossDetectionEnabled
                       && LossWindow == other.LossWindow && LossAction == other.LossAction;
            }
        }

        private CyClockInfoBoolProperty m_csv_enabled;
        private CyClockInfoEnumProperty<CyMxS40ClockCSV.WcoSupervisor> m_csv_supervisor;
        private CyClockInfoEnumProperty<CyMxS40ClockCSV.LossWindow> m_csv_loss_window;
        private CyClockInfoEnumProperty<CyMxS40ClockCSV.FaultAction> m_csv_fault_action;

        /// <summary>
        /// Gives each CSV property its config key and its default: detection off, ILO supervisor,
        /// CYCLE_4 window and no fault action.
        /// </summary>
        private void InstantiateCSVProperties()
        {
            m_csv_enabled = new CyClockInfoBoolProperty(
                "csv_enabled", false);

            m_csv_supervisor = new CyClockInfoEnumProperty<CyMxS40ClockCSV.WcoSupervisor>(
                "csv_supervisor", CyMxS40ClockCSV.WcoSupervisor.ILO);
            m_csv_loss_window = new CyClockInfoEnumProperty<CyMxS40ClockCSV.LossWindow>(
                "csv_loss_window", CyMxS40ClockCSV.LossWindow.CYCLE_4);
            m_csv_fault_action = new CyClockInfoEnumProperty<CyMxS40ClockCSV.FaultAction>(
                "csv_fault_action", CyMxS40ClockCSV.FaultAction.NONE);
        }

        #endregion

        public CsvConfig CsvConfigProp
        {
            // It gets instantiated conditionally, so getter must be too.
            get
            {
                if (!m_csvPresent) return null;
                // Builds a fresh snapshot on every read, so editing the returned object changes
                // nothing until it is assigned back through the setter.
                return new CsvConfig
                {
                    Supervisor = m_csv_supervisor.Value,
                    LossDetectionEnabled = m_csv_enabled.Value,
                    LossWindow = m_csv_loss_window.Value,
                    LossAction = m_csv_fault_action.Value
                };
            }
            set
            {
                // Without CSV support, or when the value is null, the assignment is ignored and
                // the stored settings keep their values.
                if (!m_csvPresent || value == null) return;
                m_csv_supervisor.Value = value.Supervisor;
                m_csv_enabled.Value = value.LossDetectionEnabled;
                m_csv_loss_window.Value = value.LossWindow;
                m_csv_fault_action.Value = value.LossAction;
            }
        }
        #endregion

        /// <summary>
        /// These field initialisers run for every constructor; the copy constructor then replaces
        /// both objects with copies made from the source's.
        /// </summary>
        private CyClockInfoIntProperty m_accuracyDisplayUnit = new CyClockInfoIntProperty(CLK_KEY_ACCURACY_DISP_UNIT, 0);
        private CyClockInfoBoolProperty m_bypass = new CyClockInfoBoolProperty("single_ended", false);

        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                // Starts from the base list and appends this class's entries after the shared
                // ones; CSV properties are added only when present, which keeps their null fields
                // out of the list.
                List<ICyClockInfoProperty> result = new List<ICyClockInfoProperty>(base.ConfigProperties);
                result.Add(m_accuracyDisplayUnit);
                result.Add(m_bypass);
                if (m_csvPresent)
                {
                    result.Add(m_csv_enabled);
                    result.Add(m_csv_supervisor);
                    result.Add(m_csv_loss_window);
                    result.Add(m_csv_fault_action);
                }
                return result;
            }
        }

        public CyUnit AccuracyDisplayUnit
        {
            // Stored as an int and cast straight to CyUnit on read, with no range check on the
            // stored number.
            get { return (CyUnit)m_accuracyDisplayUnit.Value; }
            protected set { m_accuracyDisplayUnit.Value = (int)value; }
        }

        public bool Bypass
        {
            // Saved under the config key "single_ended".
            get { return m_bypass.Value; }
            protected set { m_bypass.Value = value; }
        }

        #endregion

        public CyMxS40ClockInfoWCO(bool csvPresent)
            : base(GUID, NAME, NAME, 0.015, 0.015, DEFAULTS)
        {
            m_csvPresent = csvPresent;
            if (m_csvPresent)
            {
                InstantiateCSVProperties();
            }
        }

        public CyMxS40ClockInfoWCO(bool csvPresent, CyDictionary<string, CyResourceEntry> config)
            : base(GUID, config, DEFAULTS)
        {
            // Reads the stored values of the properties this class adds; the base constructor is
            // given config separately.
            m_accuracyDisplayUnit.InitValueFromStoredValue(config);
            m_bypass.InitValueFromStoredValue(config);
            m_csvPresent = csvPresent;
            if (m_csvPresent)
            {
                // The CSV properties must exist before their stored values can be read, so they
                // are created before each InitValueFromStoredValue call.
                InstantiateCSVProperties();
                m_csv_enabled.InitValueFromStoredValue(config);
                m_csv_supervisor.InitValueFromStoredValue(config);
                m_csv_loss_window.InitValueFromStoredValue(config);
                m_csv_fault_action.InitValueFromStoredValue(config);
            }
        }

        private CyMxS40ClockInfoWCO(CyMxS40ClockInfoWCO src)
            : base(src)
        {
            m_accuracyDisplayUnit = new CyClockInfoIntProperty(src.m_accuracyDisplayUnit);
            m_bypass = new CyClockInfoBoolProperty(src.m_bypass);

            m_csvPresent = src.m_csvPresent;
            if (m_csvPresent)
            {
                m_csv_enabled = new CyClockInfoBoolProperty(src.m_csv_enabled);
                m_csv_supervisor = new CyClockInfoEnumProperty<CyMxS40ClockCSV.WcoSupervisor>(src.m_csv_supervisor);
                m_csv_loss_window = new CyClockInfoEnumProperty<CyMxS40ClockCSV.LossWindow>(src.m_csv_loss_window);
                m_csv_fault_action = new CyClockInfoEnumProperty<CyMxS40ClockCSV.FaultAction>(src.m_csv_fault_action);
            }
        }

        #region DRCs

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            // An invalid-supervisor error ends the checks, so the slow-startup note is added only
            // when that check passes and the clock is enabled.
            if (DRC_IsSupervisorValid(model)) return;
            if (Enabled) model.AddClockLevelInfo(this, cyp3fit.DWR_Info_WcoSlowStartupInfo);
        }

        private bool DRC_IsSupervisorValid(CyHobtoClockModel model)
        {
            // Returns true only after adding an error; with no CSV support, or with loss detection
            // off, there is nothing to check.
            if (!m_csvPresent || !CsvConfigProp.LossDetectionEnabled) return false;
            // Looks up, through WCOSupervisorIDMap, the clock ID that belongs to the selected
            // supervisor.
            string supID = CyMxS40ClockCSV.WCOSupervisorIDMap[CsvConfigProp.Supervisor];
            // The short-circuit keeps GetClockInfoQueryByID from being called for an ID the model
            // does not know; an unknown ID and a disabled clock produce the same error.
            if (!model.IsKnownClockID(supID) || !model.GetClockInfoQueryByID(supID).Enabled)
            {
                model.AddClockLevelError(this, string.Format(cyp3fit.DWR_Error_ClkSupervisorNotValid,
                    CyMxS40ClockCSV.GetString(CsvConfigProp.Supervisor), DisplayName));
                return true;
            }

            return false;
        }

        #endregion

        #region Solution

        public override void ResetSolution()
        {
            base.ClearSolution(CyClkSolutionParts.ActualFreq | CyClkSolutionParts.Waveform);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // No source clock is involved, so the source ID and name are empty and the actual
            // period is taken directly from DesiredPeriod.
            base.SetSolution(string.Empty, string.Empty, 0, DesiredPeriod, CyClockWaveform.Square);
        }

        #endregion

        #region Accuracy

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            // WCO means we don't need to do anything here.
            // The initial value set from the '.clk' file is sufficient.
        }

        #endregion

        #region Configure

        internal void Configure(bool enabled)
        {
            // Changes only Enabled; accuracy, bypass and CSV settings keep their values.
            Enabled = enabled;
        }

        internal void Configure(
            CyAccuracyData accuracy,
            bool bypass, CsvConfig csvConfig,
            bool enabled)
        {
            Enabled = enabled;

            // Accuracy comes only from this call or from stored config, since
            // UpdateCalculatedAccuracy leaves it unchanged.
            PlusAccuracyPercent = accuracy.PlusAccuracyPercent;
            MinusAccuracyPercent = accuracy.MinusAccuracyPercent;
            AccuracyDisplayUnit = accuracy.DisplayUnit;

            Bypass = bypass;
            // The CsvConfigProp setter ignores null, so a null csvConfig leaves the stored CSV
            // settings unchanged.
            if (m_csvPresent)
                CsvConfigProp = csvConfig;
        }

        #endregion

        #region Single Editor

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // The cast throws InvalidCastException if clk is not a WCO clock.
            CyMxS40ClockInfoWCO other = (CyMxS40ClockInfoWCO)clk;

            bool isEqual = true;

            #region Do Comparison

            // Compares the accuracy percentages with CyBasic.DoubleEquals rather than ==, then the
            // display unit, Enabled and Bypass; CSV settings are compared only when this clock has
            // CSV support.
            isEqual &= CyBasic.DoubleEquals(PlusAccuracyPercent, other.PlusAccuracyPercent)
                       && CyBasic.DoubleEquals(MinusAccuracyPercent, other.MinusAccuracyPercent)
                       && AccuracyDisplayUnit == other.AccuracyDisplayUnit
                       && Enabled == other.Enabled
                       && Bypass == other.Bypass
                       && (!m_csvPresent || (
                                                CsvConfigProp.Equals(other.CsvConfigProp))
                );

            #endregion

            return !isEqual;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoWCO(this);
        }

        public override string GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipWCO;
        }

        #endregion
    }
}
