/*
 * Models a clock that takes its timing from an already existing clock rather than dividing one, so
 * it reports no dividers. PerformSolve copies the source clock's actual period into both its
 * solution and its desired period. The source is set by SrcClkID and SrcClkName through the
 * constructor or Configure. A sync-to-HF-clock flag is kept as an extra config property under its
 * own key. CheckDRCs adds a check that the source may be used as an existing clock for this
 * clock's scope.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    class CyClockInfo2Existing : CyClockInfo2DividedClk
    {
        #region Clock Config Properties
        private const bool DEFAULT_SYNC_TO_HF_CLOCK = true;
        private const bool NULL_VALUE_SYNC_TO_HF_CLOCK = false;
        private const string CLK_KEY_SYNC_TO_HF_CLOCK = "sync_to_hf_clock";

        public bool SyncToHFClock
        {
            get { return m_syncToHFClock.Value; }
            protected set { m_syncToHFClock.Value = value; }
        }

        CyClockInfoBoolProperty m_syncToHFClock;
        #endregion

        #region CyClockInfo Class/Subclass methods

        public CyClockInfo2Existing(
            CyClockScope scope,
            string clkID,
            string clkName,
            string netlistName,
            string srcID,
            string srcName,
            bool syncWithHFClock
            )
            : base(clkID,
                   clkName,
                   netlistName,
                   scope,
                   false,
                   0,
                   0,
                   string.Empty,
                   string.Empty,
                   DEFAULTS
                  )
        {
            SrcClkID = srcID;
            SrcClkName = srcName;
            // The property is built with the default and then given the caller's value.
            m_syncToHFClock = new CyClockInfoBoolProperty(CLK_KEY_SYNC_TO_HF_CLOCK, DEFAULT_SYNC_TO_HF_CLOCK) { Value = syncWithHFClock };
        }

        public CyClockInfo2Existing(string clkID, CyDictionary<string, CyResourceEntry> config)
            : base(clkID, config, DEFAULTS)
        {
            bool hasKey = config.ContainsKey(CLK_KEY_SYNC_TO_HF_CLOCK);
            // Where the other constructor passes DEFAULT_SYNC_TO_HF_CLOCK, this passes whether the
            // stored config has the key, before the stored value is read.
            m_syncToHFClock = new CyClockInfoBoolProperty(CLK_KEY_SYNC_TO_HF_CLOCK, hasKey);
            m_syncToHFClock.InitValueFromStoredValue(config);
        }
        
        private CyClockInfo2Existing(CyClockInfo2Existing src)
            : base(src)
        {
            // The property is built anew from the source's property, not shared with it.
            m_syncToHFClock = new CyClockInfoBoolProperty(src.m_syncToHFClock);
        }

        public override int NumDividersUsed { get { return 0; } }

        public override IEnumerable<uint> Dividers { get { return new uint[0]; } }

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            base.CheckDRCs(model, info);

            DRC_LegalExistingSrc(model);
            DRC_ReferenceFreqKnown(model);
        }

        private bool DRC_LegalExistingSrc(CyHobtoClockModel model)
        {
            var srcClock = model.GetClockInfo2QueryByID(SrcClkID);
            if (srcClock != null)
            {
                // Local and design-wide scopes each check a different validity flag on the source.
                // A source that the model does not find produces no error here.
                bool badLocalClock = Scope == CyClockScope.Local && !srcClock.IsValidExistingLocalClkSrc;
                bool badDesignWideClock = Scope == CyClockScope.DesignWide && !srcClock.IsValidExistingDesignWideClkSrc;
                if (badLocalClock || badDesignWideClock)
                {
                    // The additional text is added only when the model has routed output clocks.
                    var errorMessage = model.HasRoutedOutputClocks ? cyp3fit.InvalidExistingClockUse_AdditionalClocks : string.Empty;

                    model.AddClockLevelError(this, string.Format(cyp3fit.InvalidExistingClockUse, srcClock.DisplayName, errorMessage));
                    // The actual period is cleared so that no solution remains for an illegal
                    // source.
                    ClearSolution(CyClkSolutionParts.ActualPeriod);
                    return true;
                }
            }

            return false;
        }

        public override void ResetSolution()
        {
            ClearSolution(NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockInfo.CyClkSolutionParts.ActualPeriod);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            var srcClock = model.GetClockInfoQueryByID(SrcClkID);
            if (srcClock != null)
            {
                // Divider 0 and the LowLow waveform are recorded because no division happens.
                // Desired period then follows the actual period, so the pair cannot disagree.
                SetSolution(SrcClkID, SrcClkName, 0, srcClock.ActualPeriod, CyClockWaveform.LowLow);

                DesiredPeriod = ActualPeriod;
            }
        }

        /// <summary>
        /// Appends the sync flag to the base properties, so it is included wherever the base
        /// properties are handled.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties { get { return new List<ICyClockInfoProperty>(base.ConfigProperties) { m_syncToHFClock }; } }

        #endregion

        #region Clock specific members

        public void Configure(string srcID, string srcName, bool syncWithHFClock)
        {
            SrcClkID = srcID;
            SrcClkName = srcName;
            SyncToHFClock = syncWithHFClock;
        }

        #endregion

        #region Sub Class Methods

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // The cast throws for a clock of another type. The method returns true when source ID,
            // source name or sync flag differ.
            var cuIsDifferent = SrcClkID == clk.SrcClkID && SrcClkName == clk.SrcClkName && SyncToHFClock == ((CyClockInfo2Existing)clk).SyncToHFClock;
            return (!cuIsDifferent);
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyClockInfo2Existing(this);
        }
        private static readonly CyClockInfoDefaults DEFAULTS = CreateDefaults(CyClockDeriveType.ExistingClk, CyClockScope.Local);

        #endregion
    }
}
