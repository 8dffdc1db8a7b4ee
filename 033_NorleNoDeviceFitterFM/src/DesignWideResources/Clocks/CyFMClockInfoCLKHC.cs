/*
 * Models a fixed-function clock whose frequency comes from the tuple given at construction. Its
 * only editable settings are Enabled and a CR trim flag. The CR trim flag is listed in
 * ConfigProperties with the base properties and is restored from stored configuration by the
 * second constructor. It also feeds UpdateCalculatedAccuracy, which asks the FM clock model for
 * the minus/plus accuracy that matches that flag. PerformSolve never picks a divider and reports
 * the desired period as the solution, and the DRC check rejects a disabled clock while the model
 * is in high-speed CR mode.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyFMClockInfoCLKHC : CyFmClockInfo
    {
        #region Fields/Constants
        public const string GUID = "28131A44-9F90-4B83-BD39-C2341EE94301";
        internal const string NAME = "CLKHC";
        private const string CLK_KEY_CRTRIM_ENABLE = "crtrim_enable";


        #endregion

        #region Constructor(s)
        /// <summary>
        /// Item3 becomes the default frequency in MHz through CreateDefaults, and Item2 then Item1
        /// fill the two slots where CLKSO passes its accuracy constant.
        /// </summary>
        public CyFMClockInfoCLKHC(Tuple<double, double, CyFrequency> accuracy)
            : base(GUID, NAME, accuracy.Item2, accuracy.Item1, CreateDefaults(accuracy.Item3))
        {

        }


        /// <summary>
        /// The stored configuration is not handed to the base here; only the enable and CR trim
        /// values are read back from it.
        /// </summary>
        public CyFMClockInfoCLKHC(Tuple<double, double, CyFrequency> accuracy, CyDictionary<string, CyResourceEntry> config)
            : base(GUID, NAME, accuracy.Item2, accuracy.Item1, CreateDefaults(accuracy.Item3))
        {
            m_crTrimEnable.InitValueFromStoredValue(config);
            m_enabled.InitValueFromStoredValue(config);
        }

        private static CyClockInfoDefaults CreateDefaults(
            CyFrequency freq)
        {
            return new CyClockInfoDefaults(
                NAME,
                NAME,
                true,
                CyClockScope.LOCAL,
                CyClockDeriveType.FIXED_FUNCTION,
                0,
                freq.GetFrequencyIn(CyFrequency.UnitConstants.UNIT_MHZ),
                CyFrequency.UnitConstants.UNIT_MHZ,
                string.Empty,
                string.Empty,
                0,
                0,
                false);
        }
        #endregion

        #region Copy
        private CyFMClockInfoCLKHC(CyFMClockInfoCLKHC src)
            : base(src)
        {
            // The clone gets its own property object, so editor changes to the clone leave the
            // source's CR trim value untouched.
            m_crTrimEnable = new CyClockInfoBoolProperty(src.m_crTrimEnable);
        }
        #endregion

        #region Properties
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                return new List<ICyClockInfoProperty>(base.ConfigProperties)
                {
                    m_crTrimEnable
                };
            }
        }

        private CyClockInfoBoolProperty m_crTrimEnable = new CyClockInfoBoolProperty(CLK_KEY_CRTRIM_ENABLE, true);

        public bool CrTrimEnable
        {
            get { return m_crTrimEnable.Value; }
            protected set { m_crTrimEnable.Value = value; }
        }
        #endregion

        #region Functions/Methods
        /// <summary>
        /// The two checks are exclusive: when the high-speed CR mode error is raised, the subclock
        /// or low-speed CR mode check is skipped.
        /// </summary>
        protected override void CheckDRCs(CyFmClockModel model, CyElabInfo info)
        {
            if (model.IsHighspeedCRMode() && !Enabled)
            {
                SetError(model, string.Format(valreza.DRC_ClkCantBeStoppedByProgram, DisplayName), CyClkSolutionParts.Enabled);
            }
            else
            {
                DRC_DisabledInSubclockOrLowspeedCRMode(model);
            }
        }

        /// <summary>
        /// No source or divider is chosen; the solution is just the period of DesiredFrequency with
        /// the default waveform.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
        {
            SetSolution(
                string.Empty,
                string.Empty,
                0,
                DesiredFrequency.ToPeriodfs(),
                CyClockWaveform.DEFAULT);
        }
        #endregion

        #region interface ICyClockInfo
        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            // The cast throws if the model is not an FM clock model; GetAccuracy is keyed by the
            // CR trim flag and returns the minus part in Item1 and the plus part in Item2.
            CyFmClockModel fmModel = (CyFmClockModel) model;

            MinusAccuracyPercent = fmModel.GetAccuracy(CrTrimEnable).Item1;
            PlusAccuracyPercent = fmModel.GetAccuracy(CrTrimEnable).Item2;
        }

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // Only Enabled and the CR trim flag are compared, not the frequency; the cast throws
            // if a different clock type is passed.
            CyFMClockInfoCLKHC other = (CyFMClockInfoCLKHC)clk;
            return Enabled != other.Enabled
                 || CrTrimEnable != other.CrTrimEnable;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyFMClockInfoCLKHC(this);
        }
        #endregion

        internal void Configure(bool enabled, bool crTrimEnable)
        {
            Enabled = enabled;
            CrTrimEnable = crTrimEnable;
        }

        internal override int ScmCtlRcs { get { return 0; } }
        internal override int ScmCtlBitOffset { get { return 0; } }
    }
}
