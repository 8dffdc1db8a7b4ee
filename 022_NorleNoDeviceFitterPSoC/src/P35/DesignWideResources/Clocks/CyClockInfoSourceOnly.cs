/*
 * Models a source-only clock. Its scope is fixed to SOURCE_ONLY, its placement is none and it
 * can't be placed. Solving records the desired period through SetSolution, with empty strings, 0u
 * and no waveform. Loading v0 data moves the two accuracy values from old keys to the current ones
 * before the base loader runs. CheckDRCs checks in order that the clock is enabled, that it has no
 * source clock and a zero divider, and that its reference signal exists in the design.
 */
using System.Diagnostics;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

using CyClockDomains = NorleNo.Common.Db.GarreTec.CyClockDomains;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    [DebuggerDisplay("{ToString()}")]
    internal class CyClockInfoSourceOnly : CyP35ClockInfo
    {

        /// <summary>
        /// One shared, read-only defaults instance serves every source-only clock, because scope
        /// and placement never vary.
        /// </summary>
        private static readonly CyP35ClockInfoDefaults DEFAULTS =
                new CyP35ClockInfoDefaults(
                        string.Empty,
                        string.Empty,
                        true,
                        CyClockScope.SOURCE_ONLY,  
                        CyClockDeriveType.autoLegal,
                        0u,
                        0.0,
                        0,
                        string.Empty,
                        string.Empty,
                        5.0,
                        5.0,    
                        true,
                        true,
                        CyClockPlacement.none);

        public CyClockInfoSourceOnly(string clkID, string name, string netlistName)
            : base(clkID, name, netlistName, DEFAULTS)
        {
        }

        /// <summary>
        /// Chains to the three-argument constructor, then overrides the desired frequency and unit.
        /// </summary>
        public CyClockInfoSourceOnly(string clkID, string name, string netlistName, double freq, byte unit) :
                this(clkID, name, netlistName)
        {
            m_desiredFreq.Value = freq;
            m_desiredUnit.Value = unit;
        }

        public CyClockInfoSourceOnly(string clkID)
            : base(clkID, DEFAULTS) { }

        public CyClockInfoSourceOnly(CyClockInfoSourceOnly src)
            : base(src) { }

        /// <summary>
        /// For v0 data, each accuracy value under an old key is re-stored as a string entry under
        /// the current key, and the old key is removed. If an old key is absent, nothing changes
        /// for that value. Other versions pass through unchanged. The base fixup runs last so it
        /// sees the renamed keys.
        /// </summary>
        protected override void FixupDWRDataBeforeLoading(CyP35ClockInfo.CyClockInfoDWRVersion dwrVersion, CyP35ClockModel model, CyDictionary<string, CyResourceEntry> clockConfig)
        {
            switch (dwrVersion)
            {
                case CyClockInfoDWRVersion.v0 :
                {
                    CyResourceEntry entry;
                    if (clockConfig.TryGetValue("sourceClk_minus_acuracy_name", out entry))
                    {
                        clockConfig[CLK_KEY_MINUS_ACC] = new CyResourceEntry(entry.GetValueAs<string>());
                        clockConfig.Remove("sourceClk_minus_acuracy_name");
                    }

                    if (clockConfig.TryGetValue("sourceClk_plus_acuracy_name", out entry))
                    {
                        clockConfig[CLK_KEY_PLUS_ACC] = new CyResourceEntry(entry.GetValueAs<string>());
                        clockConfig.Remove("sourceClk_plus_acuracy_name");
                    }

                    break;
                }
                default:
                {
                    break;
                }
            }

            base.FixupDWRDataBeforeLoading(dwrVersion, model, clockConfig);
        }

        protected override System.Collections.Generic.IEnumerable<ICyClockInfoProperty> GetDerivedConfigProperties(bool onlyPersistedProperties)
        {
            yield break;
        }

        /// <summary>
        /// Accuracy is saved with the clock. UpdateCalculatedAccuracy below is empty, so the stored
        /// value is never recomputed.
        /// </summary>
        protected override bool AccuracyShouldBePersisted { get { return true; } }
        public override bool CanBeDisabled { get { return false; } }
        public override bool CanBeDrivenBySourceOnlyClocks { get { return false; } }
        public override bool CanConfigurePlacement { get { return false; } }
        /// <summary>
        /// May be chosen as a design-wide reference but never as a local one.
        /// </summary>
        public override bool IsValidDesignWideReferenceSelection() { return true; }
        public override bool IsValidNewLocalReferenceSelection() { return false; }
        public override bool IsValidExistingLocalReferenceSelection() { return false; }
        protected internal override bool IsLegalLocalReference() { return false; }
        public override bool IsToleranceUsed { get { return false; } }

        protected override void UpdateCalculatedAccuracy(CyP35ClockModel model)
        {
        }

        public override void ResetSolution()
        {
            this.ClearSolution();
        }

        /// <summary>
        /// Nothing is solved: the solution simply takes the desired period.
        /// </summary>
        protected override void PerformSolve_v1(CyP35ClockModel model, System.Collections.Generic.IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            SetSolution(string.Empty, string.Empty, 0u, DesiredPeriod, CyClockWaveform.NONE);
        }

        /// <summary>
        /// Both solve versions give the same result.
        /// </summary>
        protected override void PerformSolve_v2(CyP35ClockModel model, System.Collections.Generic.IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            PerformSolve_v1(model, sortedClocks);
        }

        /// <summary>
        /// Stops at the first failing check, so the signal check runs only on an enabled, sane
        /// clock. Its result is ignored because it is the last check.
        /// </summary>
        public override void CheckDRCs(CyP35ClockModel model, CyElabInfo info)
        {
            if (DRC_Enabled(model))
            {
                return;
            }

            if (DRC_SourceSaneConfig())
            {
                return;
            }

            DRC_RefSignalExistsInDesign(model, info, DisplayName);
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyClockInfoSourceOnly(this);
        }

        /// <summary>
        /// A source-only clock must have no source clock and a zero divider. Either fault reports
        /// BadConfiguration under ModelIsSane.
        /// </summary>
        private bool DRC_SourceSaneConfig()
        {
            if (HasSrcClk)
            {
                SetError(cyp3fit.DWR_Error_BadConfiguration,
                                CyClkSolutionParts.ModelIsSane);
                return true;
            }

            if (Divider != 0u)
            {
                SetError(cyp3fit.DWR_Error_BadConfiguration,
                                CyClkSolutionParts.ModelIsSane);
                return true;
            }
            return false;
        }
    }
}
